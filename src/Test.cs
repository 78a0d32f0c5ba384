/*
 * Pressing S sets the _Cutoff and _Range floats to 0.5 on the material of the first renderer under
 * the model; the model defaults to this object.
 */
using UnityEngine;

public class Test : MonoBehaviour
{

    Material mat;
    public Shader shader;
    public GameObject model;

	// Use this for initialization
	void Start () {
        if(model == null)
        {
            model = this.gameObject;
        }
        // Renderer.material gives this renderer its own material instance, so the changes do not
        // reach other objects that share the material.
        mat = model.GetComponentInChildren<Renderer>().material;
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.S))
        {
            Setpar();
        }
	}

    void Setpar()
    {
        mat.SetFloat("_Cutoff", 0.5f);
        mat.SetFloat("_Range", 0.5f);
    }

}

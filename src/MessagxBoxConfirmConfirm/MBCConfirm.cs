/*
 * Drives a two-button confirm dialog. Setstr writes the labels found under the children "left btn"
 * and "right btn". AddListener binds click handlers to the first and second child Buttons.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MessagxBoxConfirmConfirm
{
    public class MBCConfirm : MonoBehaviour
    {
        Button leftbtn;
        Button rightbtn;

        Text _leftstr;
        Text leftstr
        {
            get
            {
                if(_leftstr == null)
                {
                    // The Text is looked up by child name on first access and then cached.
                    _leftstr = transform.FindChild("left btn").GetComponentInChildren<Text>();
                }
                return _leftstr;
            }
        }

        Text _rightstr;
        Text rightstr
        {
            get
            {
                if(_rightstr == null)
                {
                    _rightstr = transform.FindChild("right btn").GetComponentInChildren<Text>();

                }
                return _rightstr;
            }
        }

        public void Setstr(string leftstr, string rightstr)
        {
            this.leftstr.text = leftstr;
            this.rightstr.text = rightstr;
        }

        public void AddListener(UnityAction OnLeft, UnityAction OnRight)
        {
            // Buttons are resolved by child index, not by name, so the left button must stay first
            // and the right second.
            if (leftbtn == null)
                leftbtn = transform.GetChild(0).GetComponent<Button>();
            if (rightbtn == null)
                rightbtn = transform.GetChild(1).GetComponent<Button>();
            // A null handler leaves that button's existing listeners in place; a non-null one
            // replaces all of them.
            if (OnLeft != null)
            {
                leftbtn.onClick.RemoveAllListeners();
                leftbtn.onClick.AddListener(OnLeft);
            }
              
            if (OnRight != null)
            {
                rightbtn.onClick.RemoveAllListeners();
                rightbtn.onClick.AddListener(OnRight);
            }
               
        }

    }

}

/*
 * Takes a screenshot when the attached Button is clicked. Start finds the nearest Canvas above
 * this object, hooks the click, and sets the capture area through InitRect, which subclasses may
 * override. Each click runs a coroutine that hides that canvas, waits for end of frame, and reads
 * the area into a PNG. It then writes the PNG to a folder chosen by platform and shows a message.
 * The canvas is enabled again in the finally block.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TakephotoButton : MonoBehaviour {
	private Button button;
	protected Rect capturerect;
	private Canvas canvas;

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start() {
		canvas = GetCanvas(transform);
		button = GetComponent<Button>();
		button.onClick.AddListener(OnClick_takephoto);
		// InitRect runs once here, so capturerect is fixed for every later click unless a subclass
		// sets it again.
		InitRect();
	}

	/// <summary>
	/// Inits the rect.
	/// </summary>
	public virtual void InitRect() {
		capturerect = new Rect(0, 0, Screen.width, Screen.height);
	}

	/// <summary>
	/// Ons the click_takephoto.
	/// </summary>
	private void OnClick_takephoto() {
		StartCoroutine(CaptureScreenshot(capturerect));
	}

	/// <summary>
	/// Captures the screenshot.
	/// </summary>
	/// <returns>The screenshot.</returns>
	/// <param name="rect">Rect.</param>
	private IEnumerator CaptureScreenshot(Rect rect) {
		canvas.enabled = false;
		// The canvas is disabled before this wait, so the frame read below is rendered without it.
		yield return new WaitForEndOfFrame();
		// The canvas comes back even when saving the shot throws.
		try {
			// Width and height are truncated to int; RGB24 keeps no alpha.
			Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
			screenShot.ReadPixels(rect, 0, 0);
			screenShot.Apply();
			byte[] bytes = screenShot.EncodeToPNG();
			// The PNG bytes are already encoded, so the texture can be freed now.
			Destroy(screenShot);
			string dir = Application.persistentDataPath + "/photoshow";
			string filename = dir + "/photo" + DateTime.Now.ToFileTime() + ".png";
			//截图保存在相册中
			if (Application.platform == RuntimePlatform.Android) {
				dir = "/mnt/sdcard/DCIM/Camera/示例相册";
				if (!Directory.Exists(dir))
					Directory.CreateDirectory(dir);
				// The file name is rebuilt because dir was replaced by the Android folder.
				filename = dir + "/photo" + DateTime.Now.ToFileTime() + ".png";
				File.WriteAllBytes(filename, bytes);
			} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
				if(!Directory.Exists(dir))
					Directory.CreateDirectory(dir);
				File.WriteAllBytes(filename, bytes);
				// The file is written first, and one frame later its path is handed to
				// IOSAlbumCamera.
				yield return null;
				IOSAlbumCamera.iosSaveImageToPhotosAlbum(filename);
			} else {
				if(!Directory.Exists(dir)) 
					Directory.CreateDirectory(dir);
				filename = dir + "/photo" + DateTime.Now.ToFileTime() + ".png";
				File.WriteAllBytes(filename, bytes);
			}
			yield return new WaitForEndOfFrame();
			MessageBox.Instance.Show("示例工作室", "图片已保存在本地", 3f, null);
		} finally {
			canvas.enabled = true;
		}
	}

	/// <summary>
	/// Gets the canvas.
	/// </summary>
	/// <returns>The canvas.</returns>
	/// <param name="go">Go.</param>
	private Canvas GetCanvas(Transform go) {
		// Only ancestors are checked, plus the root's own Canvas when the walk reaches it. For a
		// button under Panel under Canvas, Panel has none, so it recurses and returns Canvas. If
		// no ancestor has one, it can return null.
		if (go.parent != null) {
			Canvas t = go.parent.GetComponent<Canvas>();
			if (t == null) {
				return GetCanvas(go.parent);
			}
			return t;
		}
		return go.GetComponent<UnityEngine.Canvas>();
	}
}

/*
 * Loads a Vuforia dataset from an absolute path into the object tracker and activates it. Each new
 * trackable object is renamed, given TurnOffBehaviour and passed to the callback.
 */
using System;
using UnityEngine;
using Vuforia;
using System.Collections.Generic;

public class VuforiaDynamicDataSetLoader : MonoSingleton<VuforiaDynamicDataSetLoader> {

	//加载指向的数据库
	public void BeginLoad(string path, Action<GameObject> loadfinishCallback) {
		ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
		DataSet dataset = tracker.CreateDataSet();
		if (dataset.Load(path, VuforiaUnity.StorageType.STORAGE_ABSOLUTE)) {
			// The tracker is stopped while the dataset is activated, then started again; failures
			// of either are only logged and the loop below still runs.
			tracker.Stop();

			if (!tracker.ActivateDataSet(dataset)) {
				Debug.Log("<color=yellow>Failed to Activate DataSet: " + path + "</color>");
			}
			if (!tracker.Start()) {
				Debug.Log("<color=yellow>Tracker Failed to Start.</color>");
			}
			IEnumerable<TrackableBehaviour> tbs = TrackerManager.Instance.GetStateManager().GetTrackableBehaviours();
			foreach (var tb in tbs) {
				// Only objects still named "New Game Object" are handled; renaming them means a
				// later load skips them.
				if(tb.name == "New Game Object") {
					tb.gameObject.name = tb.TrackableName;
					tb.gameObject.AddComponent<TurnOffBehaviour>();
					if(loadfinishCallback != null) {
						loadfinishCallback(tb.gameObject);
					}
					Debug.Log("<color=yellow> load : " + tb.TrackableName + "success </color>");
				}
			}
		} else {
			Debug.LogError("<color=yellow>Failed to load dataset: '" + path + "'</color>");
		}
	}
}

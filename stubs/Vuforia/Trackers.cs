// Stand-in for the Vuforia AR SDK's tracker, state manager and datasets (Vuforia), for running the scripts without the SDK.
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Vuforia
{
    public static class VuforiaUnity
    {
        public enum StorageType
        {
            STORAGE_ABSOLUTE
        }
    }

    public class TrackerManager
    {
        public static readonly TrackerManager Instance = new TrackerManager();

        readonly ObjectTracker objectTracker = new ObjectTracker();
        readonly StateManager stateManager = new StateManager();

        public T GetTracker<T>() where T : class
        {
            return objectTracker as T;
        }

        public StateManager GetStateManager()
        {
            return stateManager;
        }
    }

    public class StateManager
    {
        public IEnumerable<TrackableBehaviour> GetTrackableBehaviours()
        {
            return Object.FindObjectsOfType<TrackableBehaviour>();
        }
    }

    // Started by the scene's VuforiaBehaviour and by the app; while stopped the camera sees no marker.
    public class ObjectTracker
    {
        public bool IsActive { get; private set; }

        public DataSet CreateDataSet()
        {
            return new DataSet();
        }

        public bool ActivateDataSet(DataSet dataSet)
        {
            return true;
        }

        public bool Start()
        {
            IsActive = true;
            return true;
        }

        public void Stop()
        {
            IsActive = false;
        }
    }

    public class DataSet
    {
        // Reads the dataset XML; as the SDK does, each ImageTarget without a behaviour in the scene
        // gets a new GameObject "New Game Object" holding an ImageTargetBehaviour. False when the
        // file does not load.
        public bool Load(string path, VuforiaUnity.StorageType storageType)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(path);
            }
            catch (System.Exception e)
            {
                Debug.Log("Vuforia: dataset " + path + " not loaded: " + e.Message);
                return false;
            }
            List<string> existing = new List<string>();
            foreach (TrackableBehaviour tb in Object.FindObjectsOfType<TrackableBehaviour>())
                existing.Add(tb.TrackableName);
            foreach (XmlElement target in doc.GetElementsByTagName("ImageTarget"))
            {
                string name = target.GetAttribute("name");
                if (!existing.Contains(name))
                    new GameObject("New Game Object").AddComponent<ImageTargetBehaviour>().TrackableName = name;
            }
            return true;
        }
    }
}

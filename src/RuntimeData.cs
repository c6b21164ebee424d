/*
 * Serves strings from an array of serialized entries held by one instance, loaded from a Resources
 * prefab and kept across scenes.
 */
using UnityEngine;

public class RuntimeData : MonoBehaviour {

	static RuntimeData sInstance;
    public static RuntimeData Instance
    {
        get
        {
            // Created on first access. GetData indexes the array directly, so an index past its
            // end throws.
            if (sInstance == null)
            {
                RuntimeData prefab = Resources.Load<RuntimeData>("RuntimeData/RuntimeData");
                sInstance = Instantiate<RuntimeData>(prefab);
                sInstance.name = prefab.name;
                DontDestroyOnLoad(sInstance.gameObject);
            }

            return sInstance;
        }
    }

	public string GetData(int idx)
	{
		return mOjects[idx].data;
	}

	[SerializeField] RuntimeDataEntity[] mOjects;
}


public class RuntimeDataEntity : MonoBehaviour {
    public string data;
}

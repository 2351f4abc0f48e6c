// Stand-in for the LODSwitcher of the level-of-detail asset: a small working replacement. The
// level is the number of the inspector's distances that the main camera is farther than.
using UnityEngine;

public class LODSwitcher : MonoBehaviour
{
	public float[] lodDistances = { 10f, 30f, 60f };

	public int GetLODLevel()
	{
		Camera cam = Camera.main;
		if (cam == null) return 0;
		float d = Vector3.Distance(cam.transform.position, transform.position);
		int level = 0;
		foreach (float limit in lodDistances)
			if (d > limit) level++;
		return level;
	}
}

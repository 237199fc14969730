using UnityEngine;

/// <summary>
/// Pedestrian source. Each free slot of man (0) gets a copy of ai_man within 30 units of this
/// object; Ai_Man frees its slot when it walks too far away.
/// </summary>
public class Res_Man : MonoBehaviour {
    public int[] man;
    public GameObject ai_man;

	void Update () {
        for (int i = 0; i < man.Length; i++)
        {
            if (man[i] == 0)
            {
                Vector3 spot = Quaternion.Euler(0, Random.Range(0, 360f), 0) * new Vector3(0, 0, Random.Range(0, 30f));
                GameObject o = Instantiate(ai_man, transform.position + spot, Quaternion.identity) as GameObject;
                // ai_man is kept inactive in the scene as a template, so the copy is switched on.
                o.SetActive(true);
                Ai_Man a = o.GetComponent<Ai_Man>();
                a.res_Man = this;
                a.i = i;
                man[i] = 1;
            }
        }
	}
}

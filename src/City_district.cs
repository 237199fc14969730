/*
 * Streams city districts every frame. Each district within 100 units of this object is switched on
 * and each farther one is switched off. SetActive is called only on those whose state has to
 * change.
 */
using UnityEngine;

public class City_district : MonoBehaviour {
    public GameObject[] district;

	// Update is called once per frame
	void Update () {
        for (int i = 0; i < district.Length; i++)
        {
            Vector3 tt = district[i].transform.position - transform.position;
            float distance = tt.magnitude;
            if (distance < 100)
            {
                if (!district[i].activeSelf)
                {
                    district[i].SetActive(true);
                }
            }
            else 
            {
                if (district[i].activeSelf)
                {
                    district[i].SetActive(false);
                }               
            }
        }
	}
}

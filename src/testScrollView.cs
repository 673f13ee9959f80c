/*
 * Test helper whose Add clones a prefab under the prefab's own parent and fills its LinkImageText
 * with one quad tag, doubled about half the time.
 */
using UnityEngine;

public class testScrollView : MonoBehaviour {

	public GameObject goPrefab;

	public void Add () {
		if(goPrefab)
		{
			GameObject goNew = GameObject.Instantiate(goPrefab);
			goNew.transform.SetParent(goPrefab.transform.parent);
			LinkImageText lit = goNew.GetComponentInChildren<LinkImageText>();
			lit.text = "<quad name=xb_a size=25 width=1 />";
            if (Random.value > 0.5f)
            {
                lit.text += lit.text;
            }
		}
	}
}

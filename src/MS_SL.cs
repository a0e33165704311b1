/*
 * Greys out every SelectLevels entry that has a lock object and shows that object when the scene
 * is locked, then restores white and hides it on unlock, each after the base call.
 */
using UnityEngine;

public class MS_SL : MgrScene {
    public SelectLevels[] SelectLevels;
	[HideInInspector]
	public bool _CanControl;
	
	// ++++++++++++++++++++++++++++++++++++++++++++++++++ for Pause ++++++++++++++++++++++++++++++++++++++++++++++++++

	public override void Lock() {
		base.Lock();
		for (int i = 0; i < SelectLevels.Length; i++) {
			if (SelectLevels[i]._Lock != null) {
				// Entries with a null _Lock keep their colour in both methods.
				SelectLevels[i].transform.GetComponent<SpriteRenderer>().color = new Color(0.6f, 0.6f, 0.6f, 1f);
				SelectLevels[i]._Lock.SetActive(true);
			}
		}
	}

	public override void Unlock() {
		base.Unlock();
		for (int i = 0; i < SelectLevels.Length; i++) {
			if (SelectLevels[i]._Lock != null) {
				SelectLevels[i].transform.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
				SelectLevels[i]._Lock.SetActive(false);
			}
		}
	}
}

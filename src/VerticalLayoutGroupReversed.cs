/*
 * During play, keeps children in reversed sibling order: each horizontal layout pass restores the
 * original order if reversed, runs the base calculation, then reverses again.
 */
using UnityEngine;
using UnityEngine.UI;

public class VerticalLayoutGroupReversed : VerticalLayoutGroup {

	bool childrenReversed;
	
	public override void CalculateLayoutInputHorizontal(){
		if (childrenReversed) {
			ReverseChildren();
		}
		base.CalculateLayoutInputHorizontal();
		ReverseChildren();
	}
	
	void ReverseChildren(){
		if (!Application.isPlaying) {
			return;
		}
		
		Transform[] childrenTs = new Transform[transform.childCount];
		for(int i=0; i<transform.childCount; i++){
			childrenTs[i] = transform.GetChild(i);
		}
		for(int i=1; i<childrenTs.Length; i++){
			// Moving every child after the first to index 0 reverses the order: A,B,C becomes
			// B,A,C, then C,B,A.
			childrenTs[i].SetSiblingIndex(0);
		}
		childrenReversed = !childrenReversed;
	}
}

/*
 * Reverses the visual order of a horizontal row's children while playing. Each horizontal layout
 * pass puts the natural sibling order back, lets the base group measure it, then flips the
 * children again and tracks the flip in a flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class HorizontalLayoutGroupReversed : HorizontalLayoutGroup
{
	bool childrenReversed;
 
	public override void CalculateLayoutInputHorizontal()
	{
		if (childrenReversed)
			ReverseChildren();

		base.CalculateLayoutInputHorizontal();
        ReverseChildren();
    }

    void ReverseChildren()
    {
		if (!Application.isPlaying)
			return;

		// reverse the children
		Transform[] children = new Transform[transform.childCount];
		for (int i=0; i<transform.childCount; ++i)
		{
			children[i] = transform.GetChild(i);
		}
		// Moving each child after the first to index 0 reverses the order, so A,B,C becomes B,A,C
		// and then C,B,A.
		for (int i=1; i<children.Length; ++i)
		{
			children[i].SetSiblingIndex(0);
		}
		childrenReversed = !childrenReversed;
	}
}

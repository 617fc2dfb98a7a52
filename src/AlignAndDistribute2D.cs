using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Facilitator class for aligning and distributing 2D objects
/// </summary>
public static class AlignAndDistribute2D
{
	/// <summary>
	/// Align transformsToAlign along alignmentTypes
	/// </summary>
	/// <param name='transformsToAlign'>
	/// Transforms to align.
	/// </param>
	/// <param name='anchor'>
	/// Anchor. If null uses transformsToAlign[0] as anchor
	/// </param>
	/// <param name='alignmentTypes'>
	/// Alignment types.
	/// </param>
	public static void Align2D(IList<Transform> transformsToAlign, Transform anchor = null, params AlignmentType[] alignmentTypes)
	{
		// An empty list with no anchor throws on this index.
		anchor = anchor ?? transformsToAlign[0];

		// Translations copy world position; scales copy localScale. The anchor itself is rewritten
		// with its own values.
		foreach(Transform transform in transformsToAlign) {
			// Types apply in the given order; listing one twice changes nothing.
			foreach(AlignmentType alignmentType in alignmentTypes) {
				switch (alignmentType)
				{
				case AlignmentType.XTranslation:
					transform.SetX(anchor.position.x);
					break;
				case AlignmentType.YTranslation:
					transform.SetY(anchor.position.y);
					break;
				case AlignmentType.XScale:
					transform.SetLocalScaleX(anchor.localScale.x);
					break;
				case AlignmentType.YScale:
					transform.SetLocalScaleY(anchor.localScale.y);
					break;
				default:
					break;
				}
			}
		}
	}

	/// <summary>
	/// Distribute transformsToDistribute in between transform selected and the furthest transform from the selected transform
	/// </summary>
	/// <param name='transformsToDistribute'>
	/// Transforms to distribute.
	/// </param>
	/// <param name='anchor'>
	/// Anchor. If null uses transformsToDistribute[0] as anchor
	/// </param>
	/// <param name='alignmentTypes'>
	/// Alignment types.
	/// </param>
	public static void Distribute2D(IList<Transform> transformsToDistribute, Transform anchor = null, params AlignmentType[] alignmentTypes)
	{
		float from = 0;
		float to = 0;
		anchor = anchor ?? transformsToDistribute[0];

		// Chosen by 3D world-position distance, even when distributing scale.
		Transform furthestTransform = FindFurthestTransformFrom(anchor, transformsToDistribute);

		foreach (AlignmentType alignmentType in alignmentTypes) {
			switch (alignmentType)
			{
			case AlignmentType.XTranslation:
				from = anchor.position.x;
				to = furthestTransform.position.x;
				break;
			case AlignmentType.YTranslation:
				from = anchor.position.y;
				to = furthestTransform.position.y;
				break;
			case AlignmentType.XScale:
				from = anchor.localScale.x;
				to = furthestTransform.localScale.x;
				break;
			case AlignmentType.YScale:
				from = anchor.localScale.y;
				to = furthestTransform.localScale.y;
				break;
			default:
				break;
			}

			// Each type is spaced over its own range, with its own step. Example: from 0, to 10
			// and five transforms give diff -2.5, so the other three land at 2.5, 5 and 7.5. With a
			// single transform this is a float division by zero, which throws nothing, and nothing
			// is moved.
			float diff = (from - to) / (transformsToDistribute.Count - 1);
			float add_to_last = diff;

			foreach(Transform transform in transformsToDistribute) {

				switch (alignmentType)
				{
				case AlignmentType.XTranslation:

					// Anchor and furthest stay fixed; the rest are placed in list order, not
					// sorted by current position.
					if (transform != anchor && transform != furthestTransform) {
						transform.SetX(from - add_to_last);
						add_to_last += diff;
					}

					break;
				case AlignmentType.YTranslation:

					if (transform != anchor && transform != furthestTransform) {
						transform.SetY(from - add_to_last);
						add_to_last += diff;
					}

					break;
				case AlignmentType.XScale:

					if (transform != anchor && transform != furthestTransform) {
						transform.SetLocalScaleX(from - add_to_last);
						add_to_last += diff;
					}

					break;
				case AlignmentType.YScale:

					if (transform != anchor && transform != furthestTransform) {
						transform.SetLocalScaleY(from - add_to_last);
						add_to_last += diff;
					}

					break;
				default:
					break;
				}
			}
		}
	}

	/// <summary>
	/// Find the furthest transform from selected transform
	/// </summary>
	/// <returns>
	/// The furthest transform from the selected transform.
	/// </returns>
	/// <param name='selected'>
	/// Selected.
	/// </param>
	/// <param name='transformGroup'>
	/// Transform group.
	/// </param>
	public static Transform FindFurthestTransformFrom(Transform selected, ICollection<Transform> transformGroup) {
		// Starting at selected means it is returned when every distance is zero.
		Transform furthestTransform = selected;
		float dist = 0;
		float furthest = 0;

		foreach (Transform t in transformGroup) {
			dist = Vector3.Distance(selected.position, t.position);
			
			// Strict comparison keeps the earliest of equally distant transforms.
			if (dist > furthest) {
				furthestTransform = t;
				furthest = dist;
			}
		}
		
		return furthestTransform;
	}
}

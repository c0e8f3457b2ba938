using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The endless track of the title screen. It is made of lane pieces in a row, each with a LaneEnd
/// trigger; when the bike reaches the end of a piece, the pieces behind it are moved ahead of the
/// last one, so the bike never runs out of track.
/// </summary>
public class DemoTrack : MonoBehaviour
{
	/// <summary>
	/// Length of one lane piece; a moved piece is put this far right of the last one.
	/// </summary>
	public float pieceLength = 10.35f;

	List<Transform> pieces;
	List<Vector3> piecesStartPositions;

	void Awake()
	{
		FindPieces();
	}

	/// <summary>
	/// Puts every piece back where it was at the start.
	/// </summary>
	public void Reset()
	{
		FindPieces();
		for (int i = 0; i < pieces.Count; ++i)
		{
			pieces[i].localPosition = piecesStartPositions[i];
		}
	}

	/// <summary>
	/// Called when the bike reaches the end of the given piece. Pieces of the same row left behind
	/// it are moved, furthest first, ahead of the last one, keeping one behind for the screen to
	/// show, but always so that one lies ahead. This also catches up on lane ends whose trigger
	/// was skipped. A single piece moves ahead of itself.
	/// </summary>
	public void Extend(Transform parent)
	{
		FindPieces();
		if (parent == null)
		{
			return;
		}

		List<Transform> behind = new List<Transform>();
		Transform last = parent;
		int ahead = 0;
		foreach (Transform piece in pieces)
		{
			if (piece == parent || piece.parent != parent.parent || Mathf.Abs(piece.localPosition.y - parent.localPosition.y) > 0.01f)
			{
				continue;
			}
			if (piece.localPosition.x < parent.localPosition.x)
			{
				behind.Add(piece);
			}
			else
			{
				++ahead;
				if (piece.localPosition.x > last.localPosition.x)
				{
					last = piece;
				}
			}
		}
		behind.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));

		if (behind.Count == 0 && ahead == 0)
		{
			MoveAfter(parent, parent);
			return;
		}

		int next = 0;
		while (next < behind.Count && (behind.Count - next > 1 || ahead == 0))
		{
			Transform piece = behind[next];
			MoveAfter(piece, last);
			last = piece;
			++ahead;
			++next;
		}
	}

	void MoveAfter(Transform piece, Transform last)
	{
		Vector3 position = piece.localPosition;
		position.x = last.localPosition.x + pieceLength;
		piece.localPosition = position;
	}

	// The pieces are the parents of the LaneEnd triggers below this track.
	void FindPieces()
	{
		if (pieces != null)
		{
			return;
		}

		pieces = new List<Transform>();
		piecesStartPositions = new List<Vector3>();
		foreach (LaneEnd laneEnd in GetComponentsInChildren<LaneEnd>(true))
		{
			if (laneEnd.demoTrack == null)
			{
				laneEnd.demoTrack = this;
			}
			Transform piece = laneEnd.transform.parent;
			if (piece != null && !pieces.Contains(piece))
			{
				pieces.Add(piece);
				piecesStartPositions.Add(piece.localPosition);
			}
		}
	}
}

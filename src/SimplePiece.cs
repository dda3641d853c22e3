/*
 * Serializable data holders with no behaviour, so Unity can show and fill them in the inspector.
 * Most group sprites, offsets or integer values by piece kind or by direction. Several also pair
 * each direction with a blocked variant, and one class holds scene renderers instead of sprite
 * assets.
 */
using UnityEngine;

using DG.Tweening;

[System.Serializable]
public class GlowImages {
	public Sprite smallGlow;
	public Vector3 smallPosition;
	public Sprite bigGlow;
	public Vector3 bigPosition;
}

[System.Serializable]
public class Pieces {
	public Piece pawnsImages;
	public Piece shipsImages;
	public Piece horsesImages;
	public Piece kingsImages;
	public Piece elephantsImages;
}

[System.Serializable]
public class Symbol {
	public Sprite up;
	public Sprite down;
	public Sprite left;
	public Sprite right;

	public Sprite up_blocked;
	public Sprite down_blocked;
	public Sprite left_blocked;
	public Sprite right_blocked;
}

[System.Serializable]
public class SymbolsPositions {
	public Vector3 king;
	public Vector3 ship;
	public Vector3 pawn;
	public Vector3 horse;
	public Vector3 elephant;
}

[System.Serializable]
public class SymbolsRotations {
	public int king;
	public int ship;
	public int pawn;
	public int horse;
	public int elephant;
}

/// <summary>
/// Four facing sprites for one piece kind, each with a blocked counterpart.
/// </summary>
[System.Serializable]
public class Piece {
	public Sprite front;
	public Sprite back;
	public Sprite left;
	public Sprite right;

	public Sprite front_blocked;
	public Sprite back_blocked;
	public Sprite left_blocked;
	public Sprite right_blocked;
}

[System.Serializable]
public class BasePiece {

	public Sprite standardRotationBad;
	public Sprite standardRotationGood;
	public Sprite standardRotationBlocked;

	public Sprite pawnRotationBad;
	public Sprite pawnRotationGood;
	public Sprite pawnRotationBlocked;

}

/// <summary>
/// Holds scene SpriteRenderer components for four directions rather than sprite assets.
/// </summary>
[System.Serializable]
public class BoardSymbols {
	public SpriteRenderer upSymbol;
	public SpriteRenderer downSymbol;
	public SpriteRenderer leftSymbol;
	public SpriteRenderer rightSymbol;
}

/*
 * Extends the base network player with per-match state such as rank, score, readiness, revenge and
 * result flags. Rank starts at 1, and the constructor creates the score wrapper so that it is
 * never null on a new player.
 */
using UnityEngine;

public class NetworkPlayer : GameEngineNetworkPlayer {

	public int rank = 1;
	public GameEngineValueSecure score;
	public bool hasTurn;
	public int boardIndex;
	public bool isReady;
	public bool isOpponent;
	public bool hasFinished;
	public bool instantiated;
	public bool revenge;
	public bool leftGame;
	public Sprite spriteProfilePicture;
	public string avatarURL;
	public string location;
	public bool paidFee;
	public bool skippedIntro;
	public bool timeOver;
	public bool teeSet;
	public bool preWin;
	public bool playedTie;
	public int shootoutDistance;

	public NetworkPlayer () {
		score = new GameEngineValueSecure();
	}
}

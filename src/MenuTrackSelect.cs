/*
 * Shows a horizontally scrolling strip of level nodes and starts the chosen level. Awake builds a
 * fixed window of nodes around the start level and jumps there without animation. Swipes then move
 * targetScrollX one node spacing at a time while Update slides tracksPanel towards it, and the
 * scroll methods recycle the node at one end to the other end so the window follows the selection.
 * The selected node is the one whose local x cancels targetScrollX, and playing a level reads from
 * that shared state. The swipe handler is attached only between OnMenuOpen and OnMenuClosing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class MenuTrackSelect : Menu {

	public Animator animator;
	public AudioPlayer audioPlayer;
	public Driver driver;
	public RectTransform progressPanel;
	public List<LevelNode> levelNodes;
	public LevelManager levelManager;
	public Menu menuMain;
	public Menu menuGarage;
	public Canvas parentCanvas;
	/// <summary>
	/// Bar scale that UpdateProgressBar moves towards targetProgressScale; ShowProgress resets it
	/// to zero, so the bar refills on each opening.
	/// </summary>
	float currentProgressScale;
	float targetProgressScale;
	/// <summary>
	/// One-shot flag: when set, the next opening advances one level and then clears it.
	/// </summary>
	public bool scrollToNextLevelOnOpening;
	public float levelNodesDistanceX;
	public float scrollSpeed = 2500;
	/// <summary>
	/// Panel x that Update slides towards; the scroll methods change it only in steps of
	/// levelNodesDistanceX, and JumpToLevelNr sets it directly.
	/// </summary>
	public float targetScrollX;
	public RectTransform tracksPanel;
	public ParticleEmitter particleEmitter;
	public GameObject prefabPanelNode;
	/// <summary>
	/// Size of the node window; Awake creates this many nodes, and the scroll methods reuse them
	/// rather than adding more.
	/// </summary>
	const int maxLevelNodes = 5;
	public Colorizer colorizer;
	public GameObject buttonGarage;
	public Image progressBar;
	public Image progressBarBackground;
	public Image progressTrophy;
	public Trophy trophy;
	/// <summary>
	/// Default node Y, replaced in Awake from the screen ratio.
	/// </summary>
	float levelNodePosY = -102.0f;

	public override void Awake() {

		base.Awake();

		float screenRatio = (float)Screen.width / (float)Screen.height;

		// set new node position.
		levelNodePosY = GameEngineMath.ScaleValueWithSourceClamped(screenRatio, 0.55f, 0.75f, -102, -92.0f);

		// move progress panel depending on screen ratio
		Vector3 p = progressPanel.localPosition;
		// With source 0.55 to 0.75 mapped onto -25 to 0, narrow screens lower the panel by up to
		// 25 units, and ratios of 0.75 or more leave it in place.
		float shiftY = GameEngineMath.ScaleValueWithSourceClamped(screenRatio, 0.55f, 0.75f, -25, 0);
		p.y += shiftY;
		progressPanel.localPosition = p;

		// Start level: the stored last-played number if it lies within 0 to max, else the last
		// played level object, else the highest unlocked level; the result is then capped at the
		// maximum.
		int startLevelNr = 0;
		int lastPlayedLevelNr = levelManager.GetLastPlayedLevelNr();
		if ((lastPlayedLevelNr >= 0) && (lastPlayedLevelNr <= levelManager.GetMaxLevelNr())) {
			startLevelNr = lastPlayedLevelNr;
		} else {
			if (levelManager.lastPlayedLevel != null) {
				startLevelNr = levelManager.lastPlayedLevel.levelNr;
			} else {
				startLevelNr = levelManager.GetUnlockedLevelIndex();
			}
		}

		if (startLevelNr > levelManager.GetMaxLevelNr()) {
			startLevelNr = levelManager.GetMaxLevelNr();
		}

		int nodeNumber = 0;

		// The window starts two levels before the start level so that the start sits in the
		// middle, clamped at 0 and so the last node never passes the max level. With max 20, start
		// 7 gives nodes 5 to 9, start 1 gives 0 to 4, and start 19 gives 17, which is capped to 16
		// for nodes 16 to 20.
		int firstNodeLevelNr = startLevelNr-2;
		if (firstNodeLevelNr < 0) {
			firstNodeLevelNr = 0;
		}

		int maxLevelFirstNodeNr = levelManager.GetMaxLevelNr()-(maxLevelNodes - 1);
		if (firstNodeLevelNr > maxLevelFirstNodeNr) {
			firstNodeLevelNr = maxLevelFirstNodeNr;
		}

		Vector3 p0 = Vector3.zero;
		for (int i=0; i<maxLevelNodes; i+=1) {
			// Instantiate takes a world position, so only the first node's resulting local
			// position is kept; each later node is placed one spacing to the right of it in
			// tracksPanel's local space.
			GameObject node = Instantiate(prefabPanelNode, new Vector3((i) * levelNodesDistanceX, levelNodePosY , 0), Quaternion.identity, tracksPanel);
			LevelNode panelNode= node.GetComponent<LevelNode>();
			if (i==0) {
				p0 = panelNode.transform.localPosition;
			} else {
				p0.x += levelNodesDistanceX;
				panelNode.transform.localPosition = p0;
			}
			panelNode.levelManager = levelManager;
			panelNode.levelNr = (firstNodeLevelNr+i);
			levelNodes.Add(panelNode);
			panelNode.SetColor(colorizer.lastSetColor.colorFore);
		}

		// Sets both the panel position and targetScrollX, so the menu opens on the start level
		// with no slide.
		JumpToLevelNr(startLevelNr);

	}

	public override void OnMenuOpening() { 

		base.OnMenuOpening();

		GameEngineSingleton<GameProfile>.Instance.consecutiveCrashes = 0;
		GameEngineSingleton<GameProfile>.Instance.ResetInsurance();
		// Labels and colour are reapplied to every node on each opening.
		foreach(LevelNode n in levelNodes) {
			n.UpdateLabels();
			n.SetColor(colorizer.lastSetColor.colorFore);
		}

		// Scrolls with animation, unlike JumpToLevelNr.
		if (scrollToNextLevelOnOpening) {
			ScrollOneNodeLeft();
			scrollToNextLevelOnOpening = false;
		}

		bool showgarage = GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool(Defs.kKeyIntroducedGarage, false);
		ShowGarageButton(showgarage);

		ShowProgress();	
		trophy.Reset();	
	}
		
	private void ShowProgressItems(bool show) { 
		progressPanel.gameObject.SetActive(show);
	}

	private void ShowProgress() { 

		int gameProgress = levelManager.GetUnlockedLevelIndex(true);
		// With no unlocked progress, the whole progress panel is hidden.
		if (gameProgress < 1) {
			ShowProgressItems(false);
			return;
		}

		ShowProgressItems(true);

		// The bar restarts empty and UpdateProgressBar grows it. The percent stays 100 when
		// completed is at least the maximum, which also avoids dividing by a zero maximum; for
		// example, 6 of 20 completed gives 30, mapped onto 0 to the background's x scale.
		SetBarScale(0.0f);
		float maxScale = progressBarBackground.rectTransform.localScale.x;
		int maxLevels = levelManager.GetMaxLevelNr(true);
		int completedLevels = levelManager.GetLevelsCompleted();
		float percent = 100.0f;
		if (completedLevels < maxLevels) {
			percent = 100.0f * ((float)completedLevels / (float) maxLevels);
		}
		float newScaleForPercent = GameEngineMath.ScaleValueWithSourceClamped(percent, 0,100, 0, maxScale);
		currentProgressScale = 0.0f;
		targetProgressScale = newScaleForPercent;
	}

	private void ShowGarageButton(bool show) {
		buttonGarage.SetActive(show);
	}
		

	/// <summary>
	/// Puts the panel directly on the node showing levelNr; since target and position match,
	/// nothing animates. If no node shows that level, nothing changes.
	/// </summary>
	private void JumpToLevelNr(int levelNr) { 
		for (int i=0; i<levelNodes.Count; i+=1) {
			LevelNode node = levelNodes[i];
			if (node.levelNr == levelNr) {
				targetScrollX = -(i * levelNodesDistanceX);
				Vector3 p = tracksPanel.localPosition;
				p.x = -(i * levelNodesDistanceX);
				tracksPanel.localPosition = p;
			}
		}
	}

	/// <summary>
	/// Compares local x rather than relying on list order; returns null for an empty list.
	/// </summary>
	public LevelNode GetLeftestNode() {
		
		LevelNode leftest = null;
		for (int i=0; i<levelNodes.Count; i+=1) {
			LevelNode n = levelNodes[i];
			if (leftest == null) {
				leftest = n;
			} else {
				if (n.rectTransform.localPosition.x < leftest.rectTransform.localPosition.x) {
					leftest = n;
				}
			}
		}
		return leftest;
	}

	/// <summary>
	/// Mirror of GetLeftestNode, using the largest local x.
	/// </summary>
	public LevelNode GetRightestNode() {

		LevelNode rightest = null;
		for (int i=0; i<levelNodes.Count; i+=1) {
			LevelNode n = levelNodes[i];
			if (rightest == null) {
				rightest = n;
			} else {
				if (n.rectTransform.localPosition.x > rightest.rectTransform.localPosition.x) {
					rightest = n;
				}
			}
		}
		return rightest;
	}

	/// <summary>
	/// Advances to the next higher level. The leftmost node is recycled to the right end only when
	/// the selected node is at least two spacings from it. Example: with nodes 5 to 9 and 7
	/// selected, node 5 moves right of 9 and becomes 10, the list becomes 6 to 10, and the target
	/// shifts to select 8.
	/// </summary>
	private void ScrollOneNodeLeft() {

		int selectedLevelNr = GetSelectedLevelNr();
		int maxLevelNr = levelManager.GetMaxLevelNr();
		if (selectedLevelNr == maxLevelNr) {
			return;
		}

		LevelNode rightest = GetRightestNode();
		if (rightest.levelNr < maxLevelNr) {
			LevelNode selected = GetSelectedLevelNode();
			LevelNode leftest = GetLeftestNode();
			if (Mathf.Abs(selected.rectTransform.localPosition.x - leftest.rectTransform.localPosition.x) >= (levelNodesDistanceX*2.0f)) {
				Vector3 p = rightest.rectTransform.localPosition;
				p.x += levelNodesDistanceX;
				leftest.rectTransform.localPosition = p;
				leftest.levelNr = rightest.levelNr + 1;
				// Moving it to the end keeps list order equal to left-to-right order, which the
				// last-index check in CanScroll relies on.
				levelNodes.Remove(leftest);
				levelNodes.Add(leftest);
			}
		}
		targetScrollX -= levelNodesDistanceX;
	}

	/// <summary>
	/// Mirror for moving to a lower level: the rightmost node moves left of the leftmost, takes its
	/// level minus one and is inserted at index 0. No recycling happens once level 0 is shown.
	/// </summary>
	private void ScrollOneNodeRight() {

		LevelNode leftest = GetLeftestNode();
		if (leftest.levelNr > 0) {
			LevelNode selected = GetSelectedLevelNode();
			LevelNode rightest = GetRightestNode();
			if (Mathf.Abs(rightest.rectTransform.localPosition.x - selected.rectTransform.localPosition.x) >= (levelNodesDistanceX*2.0f)) {
				Vector3 p = leftest.rectTransform.localPosition;
				p.x -= levelNodesDistanceX;
				rightest.rectTransform.localPosition = p;
				rightest.levelNr = leftest.levelNr - 1;
				levelNodes.Remove(rightest);
				levelNodes.Insert(0, rightest);
			}
		}
		targetScrollX += levelNodesDistanceX;
	}

	/// <summary>
	/// Swipes are ignored while the panel is still sliding, so each accepted swipe moves exactly
	/// one node.
	/// </summary>
	public void OnSwipe(SwipeData swipeData) {
		if ((IsScrolling() == false) && (CanScroll(swipeData.Direction))) {
			if (swipeData.Direction == SwipeDirection.Left) {
				ScrollOneNodeLeft();
			} else if (swipeData.Direction == SwipeDirection.Right) {
				ScrollOneNodeRight();
			} 
		}
	}


	private int GetSelectedNodeIndex() { 
		
		for (int i=0; i<levelNodes.Count; i+=1) {
			LevelNode node = levelNodes[i];
			// Exact float comparison against the panel's target, so while the panel still slides
			// the node it slides to counts as selected.
			if (node.rectTransform.localPosition.x + targetScrollX == 0) {
				return i;
			}
		}
		// Returns -1 when no node lines up with the target.
		return -1;
	}

	private LevelNode GetSelectedLevelNode() { 
		int i = GetSelectedNodeIndex();
		if (i != -1) {
			return levelNodes[i];
		}
		return null;
	}

	/// <summary>
	/// Precondition: some node lines up with targetScrollX, since GetSelectedLevelNode gives null
	/// otherwise.
	/// </summary>
	private int GetSelectedLevelNr() { 
		return GetSelectedLevelNode().levelNr;
	}

	/// <summary>
	/// Right is blocked at level 0; left is blocked when the selected node is last in the list.
	/// </summary>
	private bool CanScroll(SwipeDirection swipeDirection) { 
		
		int selectedNodeIndex = GetSelectedNodeIndex();
		int selectedLevelNr = GetSelectedLevelNr();
		if (swipeDirection == SwipeDirection.Right) {
			if (selectedLevelNr == 0) {
				return false;
			}
		}
		if (swipeDirection == SwipeDirection.Left) {
			if (selectedNodeIndex == (levelNodes.Count-1)) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The exact comparison can become false because Update clamps the position onto the target
	/// instead of overshooting.
	/// </summary>
	private bool IsScrolling() { 		
		return (targetScrollX != tracksPanel.transform.localPosition.x);
	}

	public override void Update() { 
		base.Update();
		Vector3 p = tracksPanel.localPosition;
		bool changed = false;
		// Moves at scrollSpeed units per second, clamped onto the target. For example, 2500 at
		// 0.016 s per frame moves 40 units, so a 200-unit spacing takes five frames.
		if (p.x < targetScrollX) {
			p.x += scrollSpeed * Time.deltaTime;
			if (p.x > targetScrollX) {
				p.x = targetScrollX;
			}
			changed = true;
		} else if (p.x > targetScrollX) {
			p.x -= scrollSpeed * Time.deltaTime;
			if (p.x < targetScrollX) {
				p.x  = targetScrollX;
			}
			changed = true;
		}
		// The transform is written only when the position moved.
		if (changed) {
			tracksPanel.localPosition = p;
		}
		UpdateProgressBar();
	}

	/// <summary>
	/// Scale rises by one unit per second and never shrinks here; ShowProgress sets it back to
	/// zero.
	/// </summary>
	void UpdateProgressBar() {
		if (targetProgressScale > currentProgressScale) {
			currentProgressScale += Time.deltaTime;				
			if (currentProgressScale > targetProgressScale) {
				currentProgressScale = targetProgressScale;
			}
			SetBarScale(currentProgressScale);
		}
	}

	/// <summary>
	/// Only x changes, so the bar stretches horizontally.
	/// </summary>
	void SetBarScale(float scaleX) {
		Vector3 s = progressBar.rectTransform.localScale;
		s.x = scaleX;
		progressBar.rectTransform.localScale = s;
	}

	public override void OnMenuClosed() {
		base.OnMenuClosed();
	}	

	public override void OnMenuOpen() {
		base.OnMenuOpen();
		// Subscribed while the menu is open and removed in OnMenuClosing; the same delegate
		// is used in both so removal matches.
		SwipeDetector.OnSwipe += OnSwipe;
	}	

	public override void UpdateAutoplay() {
		base.UpdateAutoplay();
	}

	public override void OnMenuOpened() {
		base.OnMenuOpened();
	}	

	public override void OnMenuClosing() {
		base.OnMenuClosing();
		SwipeDetector.OnSwipe -= OnSwipe;
		levelManager.StopAllRacingLeaderboardUpdates();
	}	

	public void OnPlayClicked() {
		StartSelectedLevel();
	}

	public void StartSelectedLevel() {
		audioPlayer.PlayClick();

		LevelNode selectedNode = GetSelectedLevelNode();
		int unlockedLevelIndex = levelManager.GetUnlockedLevelIndex();
		// A level above the highest unlocked index only buzzes and does not start.
		if (selectedNode.levelNr > unlockedLevelIndex) {
			audioPlayer.PlayBuzz();
			return;
		}

		// Stored so the next Awake can centre the window on this level.
		levelManager.SetLastPlayedLevelNr(selectedNode.levelNr);
		levelManager.StartLevel(selectedNode.levelNr);
		menuManager.ShowMenu(null, null, null, null, null);
		gameObject.SetActive(false);
	}

	public void OnBackClicked() {
		audioPlayer.PlayClick();
		menuManager.ShowMenu(menuMain, true);
		gameObject.SetActive(false);
	}

	public void OnGarageClicked() {
		audioPlayer.PlayClick();
		MenuGarage mg = menuGarage.gameObject.GetComponent<MenuGarage>();
		// Sets the garage's return target so that it comes back to this menu.
		mg.menuToReturn = this;
		menuManager.ShowMenu(menuGarage, true);
		gameObject.SetActive(false);
	}

	public override void SetColor(Color color) {
		base.SetColor(color);
		progressBar.color = color;
		progressTrophy.color = color;
		ButtonColorizer gb = buttonGarage.GetComponent<ButtonColorizer>();
		gb.SetColor(color);
		trophy.SetColor(color);
		// The background takes the new colour but keeps its own alpha.
		color.a = progressBarBackground.color.a;
		progressBarBackground.color = color;
	}
}

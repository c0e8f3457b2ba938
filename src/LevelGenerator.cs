/*
 * Builds a level procedurally under LevelManager's transform: a stack of horizontal lanes, the
 * starter and goal placed on it, and blocks stepped along the lanes from top to bottom.
 * GenerateLevel seeds Unity's Random with the level number, so each build of a given number starts
 * from the same random sequence. It then runs its steps in a fixed order: lanes come first because
 * the goal sits on the bottom lane, and the goal comes before the blocks because CanAddBlock stops
 * at it. A cursor, currentObstaclePosition, walks right along a lane and wraps to the lane below
 * when it passes the right edge, and a block is dropped at each stop.
 */
using UnityEngine;

public class LevelGenerator : MonoBehaviour 
{
    /// <summary>
    /// Horizontal range for blocks: the cursor wraps when it reaches kMaxBlockX and is clamped up
    /// to kMinBlockX.
    /// </summary>
    const float kMinBlockX = -4.5f;
    const float kMaxBlockX = 4.5f;
    private float kLaneDistanceY = 3.5f;
    private float kFirstLaneY = 3.5f;
    private int kMinLanes = 8;
    private const float kMinDistanceStarterToFirstObstacle = 1.0f;
    /// <summary>
    /// Subtracted from x on a wrap, moving the cursor from the right end to the left part of the
    /// next lane.
    /// </summary>
    private const float kLaneLength = 10.0f;
    /// <summary>
    /// Used twice: the goal's x is drawn from 0 up to this value, and blocks stop this far short of
    /// the goal on its lane.
    /// </summary>
    private const float minDistanceToGoalX = 3.0f;
    public LevelManager levels;
    public GameObject prefabLevel;
    public GameObject prefabLane;
    public GameObject prefabBlock;
    public GameObject prefabBlockMovingVertical;
    public GameObject prefabBlockMovingHorizontal;
    public Starter starter;
    public Goal goal;
    private Vector3 currentObstaclePosition;
    private Vector3 goalPosition;
    /// <summary>
    /// Only its x is used, as the origin for the block cursor.
    /// </summary>
    private Vector3 kStarterPosition = new Vector3(-3.25f, 3.5f, 0.0f);
    private Transform currentTransform;
    public Colorizer colorizer;
    private float currentLaneY;
    private int currentLevelNr;
    private Level currentLevel;
    private GameObject currentTopLane;
    private GameObject currentBottomLane;

    private void ClearTrack()
    {
        // Destroys every child of this generator's own transform; generated levels are parented to
        // levels.transform instead.
        foreach (Transform child in transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    public Level GenerateLevel(int levelNr)
    {
        GameObject levelObject = GameObject.Instantiate
        (
            prefabLevel, 
            Vector3.zero, 
            Quaternion.identity, 
            levels.transform
        );
        currentTransform = levelObject.transform;
        currentLevel = levelObject.GetComponent<Level>();
        // The level refers to the generator's starter and goal objects rather than copies, so
        // PositionGoal moves that same goal object.
        currentLevel.starter = starter.gameObject;
        currentLevel.goal = goal.gameObject;
        currentLevel.IsGenerated = true;
        currentLevel.levelNr = levelNr;
        currentLevelNr = levelNr;
        Random.InitState(levelNr);
        InitStarter();
        AddLanes();
        InitObstaclePosition();
        PositionGoal();
        AddFirstObstacle();
        LoopConstruction();
        currentLevel.SetColor(colorizer.lastSetColor.colorFore);
        return currentLevel;
    }

    private void InitStarter()
    {
        GameObject starterObject = currentLevel.starter;
        Starter starterObj = starterObject.GetComponent<Starter>();
    }

    private void PositionGoal()
    {
        goalPosition = currentBottomLane.transform.position;
        // The goal goes on the bottom lane at a random x from 0 up to 3.
        goalPosition.x = Random.Range(0.0f, minDistanceToGoalX);
        goalPosition.y = currentBottomLane.transform.position.y;
        currentLevel.goal.transform.position = goalPosition;
        Goal goalObj = currentLevel.goal.GetComponent<Goal>();
    }

    private void InitObstaclePosition()
    {
        // The cursor starts 1 unit right of the starter, at x -2.25, on the top lane.
        currentObstaclePosition.x = kStarterPosition.x + kMinDistanceStarterToFirstObstacle;
        currentObstaclePosition.y = kFirstLaneY;
    }

    private void AddLanes()
    {
        // The lane count is 8, plus one for each of levels 1 to 5 reached, plus levelNr % 5.
        // Example: level 7 gives 8 + 5 + 2 = 15 lanes, and level 3 gives 8 + 3 + 3 = 14.
        int numberOfLanes = kMinLanes;
        for (int level = 1; level <= 5; level++)
        {
            if (level <= currentLevelNr)
            {
                numberOfLanes++;
            }
        }
        numberOfLanes += currentLevelNr % 5;
        for (var lane = 0; lane < numberOfLanes; lane++)
        {
            // Lanes step down by 3.5 from y 3.5, so with 15 lanes the bottom one sits at 3.5 - 14
            // * 3.5 = -45.5.
            float laneY = kFirstLaneY - lane * kLaneDistanceY;
            Vector3 lanePosition = new Vector3(0.0f, laneY, 0.0f);
            GameObject laneObject = GameObject.Instantiate
            (
                prefabLane,
                lanePosition,
                Quaternion.identity,
                currentTransform
            );

            // The first and last lanes are kept for later steps; PositionGoal reads the bottom
            // one.
            if (lane == 0)
            {
                currentTopLane = laneObject;
            }
            else if (lane == numberOfLanes - 1)
            {
                currentBottomLane = laneObject;
            }
        }
    }

    private void LoopConstruction()
    {
        while(true)
        {
            // Maps the level number, with a source range of 1 to 100, onto the bounds 70 and 30;
            // the result is the exclusive upper limit of the random draw below.
            int probabilityDifficulty = (int )GameEngineMath.ScaleValueInvertedWithSourceClamped
            (
                currentLevelNr,
                1f,
                100f,
                70f, 
                30f
            );
            bool isShortDistance = Random.Range(0, probabilityDifficulty) < 100;
            if (isShortDistance)
            {
                AddShortSpace();
            }
            else
            {
                AddLongSpace();
            }
            // The loop ends at the first stop that CanAddBlock rejects, so the last spacing step
            // places no block.
            if (CanAddBlock())
            {
                AddBlock();
            }
            else
            {
                break;
            }
        }
    }

    private void AddShortOrLongSpace()
    {
        int probabilityDifficulty = (int )GameEngineMath.ScaleValueInvertedWithSourceClamped
        (
            currentLevelNr,
            1f,
            100f,
            70f, 
            30f
        );
        bool isShortDistance = Random.Range(0, probabilityDifficulty) < 100;
        if (isShortDistance)
        {
            AddShortSpace();
        }
        else
        {
            AddLongSpace();
        }
    }

    private void AddFirstObstacle()
    {
        AddShortOrLongSpace();
        AddBlock();
    }

    private void AddBlock()
    {
        GameObject blockObject = GameObject.Instantiate
        (
            prefabBlock,
            currentObstaclePosition,
            Quaternion.identity,
            currentTransform
        );
    }

    private bool CanAddBlock()
    {
        // Stops once the cursor is on the goal's lane or below, and no more than 3 units left of
        // the goal or past it. Example: with the goal at x 1.2, no block is placed at x -1.8 or
        // more on the bottom lane.
        if (currentObstaclePosition.y <= goalPosition.y && currentObstaclePosition.x >= goalPosition.x - minDistanceToGoalX)
        {
            return false;
        }
        return true;
    }

    private void AddMultipleBlock()
    {
    }

    private void AddShortSpace()
    {
        // Adds 2 to 4 units, then wraps if the cursor left the lane.
        float randomDistance = Random.Range(2.0f, 4.0f);
        currentObstaclePosition.x += randomDistance;
        NormalizeCurrentObstaclePosition();
    }

    private void AddLongSpace()
    {
    }

    private void NormalizeCurrentObstaclePosition()
    {
        // Example: x 3.0 plus 2.5 gives 5.5, which wraps to -4.5 one lane lower; x 4.6 wraps to
        // -5.4 and is then clamped to -4.5.
        if (currentObstaclePosition.x >= kMaxBlockX)
        {
            currentObstaclePosition.x -= kLaneLength;
            currentObstaclePosition.y -= kLaneDistanceY;
        }
        if (currentObstaclePosition.x < kMinBlockX)
        {
            currentObstaclePosition.x = kMinBlockX;
        }
    }
}

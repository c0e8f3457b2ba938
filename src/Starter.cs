/*
 * Runs the start-light sequence: two red beeps one second apart that shrink the gate, then a
 * random wait before a green beep that lets the driver go. Reset, called from Awake, rolls the
 * wait and leaves the state Deactivated, so Activate must be called before Update advances
 * anything. IsRaceStarted becomes true at the green beep.
 */
using UnityEngine;

public class Starter : MonoBehaviour
{
    const float beepDelay = 1.0f;

	enum StarterState
	{
		Deactivated,
		WaitFirst,
		WaitSecond,
		WaitGo,
		Go		
	}

    public AudioClip beepRed;
    public AudioClip beepGreen;

    public AudioPlayer audioPlayer;

	public Transform gate;
    public Driver driver;
	public LevelManager levelManager;

	float timeBeforeGreen;
	StarterState state;
	float timeInState;

	public SpriteRenderer imageGate;
	public SpriteRenderer imageTrafficLight;

	void Awake()
	{
		Reset ();
	}

	public void Activate()
	{				
		state = StarterState.WaitFirst;
	}

	void Update ()
    {
		// Both Deactivated and Go stop the timer.
		if (state == StarterState.Deactivated || state == StarterState.Go)
			return;

		timeInState += Time.deltaTime;		

		switch (state)
		{
		case StarterState.WaitFirst:

			if (timeInState >= beepDelay)
			{
				gate.localScale = new Vector3(1.2f, 0.05f, 1f);
				state = StarterState.WaitSecond;
				timeInState = 0f;
				audioPlayer.PlayOneShot(beepRed, 1f, 1f);
			}		
			break;

		case StarterState.WaitSecond:			

			if (timeInState >= beepDelay)
			{
				gate.localScale = new Vector3(1.2f, 0.025f, 1f);
				state = StarterState.WaitGo;
				timeInState = 0f;
				audioPlayer.PlayOneShot(beepRed, 1f, 1f);
			}

			break;

		case StarterState.WaitGo:

			if (timeInState >= timeBeforeGreen)
            {
				levelManager.CheckHaltBikeOnStart();
                driver.AllowDrive = true;
				gate.gameObject.SetActive(false);
				state = StarterState.Go;
				timeInState = 0f;	

				levelManager.StartActiveMovingBlocks();	
                audioPlayer.PlayOneShot(beepGreen, 1f, 1f);
			}				

			break;			
		}
	}

	public bool IsRaceStarted()
	{
		return state == StarterState.Go;
	}

	public void Reset()
	{
		state = StarterState.WaitFirst;
		timeInState = 0f;	

		// Random.Range with floats includes both ends, so green comes 1 to 2.5 s after the second
		// beep, or 3 to 4.5 s after Activate.
		timeBeforeGreen = UnityEngine.Random.Range (beepDelay, beepDelay * 2.5f);		

		gate.localScale = new Vector3(1.2f, 0.075f, 1f);
		gate.gameObject.SetActive(true);

		state = StarterState.Deactivated;
	}	

	public void SetColor(Color color)
	{
		imageTrafficLight.color = color;

		color.a = imageGate.color.a;
		imageGate.color = color;
	}
}

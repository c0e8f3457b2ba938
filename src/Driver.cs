using UnityEngine;

/// <summary>
/// The Driver component handles input and velocity of the vehicle.
/// </summary>
public class Driver : MonoBehaviour
{
    /// <summary>
    /// Rotation of the bike around the z-axis (wheelie angle).
    /// </summary>
    private float rotationZ = 0.0f;
    
    /// <summary>
    /// Height of the bike above its lane.
    /// </summary>
    private const float kLaneDistanceY = 0.27f;
    
    /// <summary>
    /// The speed of the bike.
    /// </summary>
    private float speed = 20.0f;
    
    /// <summary>
    /// Main collider of bike.
    /// </summary>
    public Collider collider;
    
    /// <summary>
    /// Audio source for sound effects.
    /// </summary>
    public AudioSource audioEffects;
    
    /// <summary>
    /// Clip for explosion sound.
    /// </summary>
    public AudioClip clipExplosion;
    
    /// <summary>
    /// Audio player of the bike.
    /// </summary>
    public AudioPlayer audioPlayer;
    
    /// <summary>
    /// Colorizer for the bike. Will paint all the designated parts with the assigned color.
    /// </summary>
    public Colorizer colorizer;
    
    /// <summary>
    /// Bool which determines if the bike can respawn after it has exploded.
    /// </summary>
    public bool CanRespawn = false;
    
    /// <summary>
    /// Bool which determines if the bike is halted and unable to accelerate.
    /// </summary>
    public bool IsHalted = false;
    
    /// <summary>
    /// Bool which determines if the player can accelerate the bike by clicking after invulnerability.
    /// </summary>
    private bool forbidAccelerate = false;
    
    /// <summary>
    /// How long has the bike been in the current blink state?.
    /// </summary>
    public float timeInBlinkState = 0;
    
    /// <summary>
    /// Duration of the blink state.
    /// </summary>
    public const float kBlinkTime = 0.1f;
    
    /// <summary>
    /// How many more blinks does the bike have left?.
    /// </summary>
    public int invulnerableBlinksLeft = -1;
    
    /// <summary>
    /// Lane scroller component.
    /// </summary>
    public LaneScroller laneScroller;
    
    /// <summary>
    /// Bool which determines if the player has reacted and accelerated the bike.
    /// </summary>
    private bool reacted = false;
    
    /// <summary>
    /// Bool which determines if the bike has exploded.
    /// </summary>
    public bool isExploded = false;
    
    /// <summary>
    /// How long has it been since the bike exploded?.
    /// </summary>
    public float timeSinceExploded = 0;
    
    /// <summary>
    /// The speed of the front wheel.
    /// </summary>
    private float wheelFrontSpeed = 0;
    
    /// <summary>
    /// Bool which determines if the bike is allowed to drive.
    /// </summary>
    public bool AllowDrive = false;
    
    /// <summary>
    /// Bool which determines if the race is finished.
    /// </summary>
    public bool HasFinished = false;
    
    /// <summary>
    /// How long has it been since the race finished?.
    /// </summary>
    public float timeSinceFinished = 0;
    
    /// <summary>
    /// Bool which determines if the bike is accelerating in demo mode.
    /// </summary>
    public bool DemoAccelerate;
    
    /// <summary>
    /// Bool which determines if the bike is moving in demo mode.
    /// </summary>
    public bool DemoMove;
    
    /// <summary>
    /// Particle emitter for particles coming off the bike engine.
    /// </summary>
    public ParticleEmitter particleEmitter;
    
    /// <summary>
    /// Bool which determines if the game is in demo mode.
    /// </summary>
    public bool DemoMode = false;
    
    /// <summary>
    /// The game's main camera.
    /// </summary>
    public Transform MainCamera;
    
    /// <summary>
    /// The stats component.
    /// </summary>
    public Stats stats;
    
    /// <summary>
    /// Bool which determines if the player is insured and therefore gets invulnerability instead of exploding if that's available.
    /// </summary>
    public bool IsInsured = false;
    
    /// <summary>
    /// Bool which determines if the player has got invulnerability in this round.
    /// </summary>
    public bool didGetInvulnerable;

    /// <summary>
    /// The bike's acceleration upgrade.
    /// </summary>
    private float bikeAcceleration = Defs.kBaseAcceleration;
    
    /// <summary>
    /// The bike's base speed upgrade.
    /// </summary>
    private float bikeBaseSpeed = Defs.kBaseSpeed;
    
    /// <summary>
    /// The bike's base speed increase upgrade.
    /// </summary>
    private float bikeBaseSpeedIncrease = Defs.kBaseSpeedIncreaseFactor;
    
    /// <summary>
    /// The bike's brakes upgrade.
    /// </summary>
    private float bikeBrakes = Defs.kBaseBrakes;
    
    /// <summary>
    /// Engine pitch multiplier.
    /// </summary>
    private float enginePitchMultiplier = 1f;
    
    /// <summary>
    /// The bike's vehicle. Contains body, driver, wheels etc.
    /// </summary>
    private Vehicle vehicle;

    /// <summary>
    /// Applies a new vehicle definition to the bike.
    /// </summary>
    /// <param name="vehicleDefinition">Vehicle definition that contains all relevant data about the vehicle (bike).</param>
    public void ApplyVehicle(VehicleDefinition vehicleDefinition)
    {
        // Only one vehicle is kept under the driver. The old instance is destroyed before the new
        // prefab is parented to this transform.
        if (vehicle != null)
        {
            Object.Destroy(vehicle.gameObject);
        }
        vehicle = Instantiate(vehicleDefinition.prefabVehicle, transform);

        // Upgrade values depend only on the definition. The repaint needs the new instance, so a
        // swapped vehicle keeps the colorizer's last foreground color.
        ApplyUpgrades(vehicleDefinition);
        SetColor(colorizer.lastSetColor.colorFore);
    }

    /// <summary>
    /// Applies given upgrades to bike.
    /// Handles scaling of upgrades for each upgrade type.
    /// </summary>
    /// <param name="vehicleDefinition">Vehicle definition.</param>
    public void ApplyUpgrades(VehicleDefinition vehicleDefinition)
    {
        int accelerationUpgrades = vehicleDefinition.GetUpgrades(UpgradeType.Accel);
        // Each bonus scales the upgrade count from the range 0..kMaxUpgrades onto its own range
        // and is added to the base value. Acceleration gains up to 200, so counts above
        // kMaxUpgrades add nothing more.
        bikeAcceleration = Defs.kBaseAcceleration + GameEngineMath.ScaleValueWithSourceClamped(accelerationUpgrades, 0f, Defs.kMaxUpgrades, 0f, 200f);
        
        int speedUpgrades = vehicleDefinition.GetUpgrades(UpgradeType.Speed);
        // Speed upgrades raise the flat base speed by up to 0.25.
        bikeBaseSpeed = Defs.kBaseSpeed + GameEngineMath.ScaleValueWithSourceClamped(speedUpgrades, 0f, Defs.kMaxUpgrades, 0f, 0.250f);
        // The per-degree speed gain rises by up to 0.05. At the 55 degree cap, the full bonus adds
        // 55 × 0.05 = 2.75 speed.
        bikeBaseSpeedIncrease = Defs.kBaseSpeedIncreaseFactor + GameEngineMath.ScaleValueWithSourceClamped(speedUpgrades, 0f, Defs.kMaxUpgrades, 0f, 0.050f);
        
        int brakesUpgrades = vehicleDefinition.GetUpgrades(UpgradeType.Brake);
        // Brakes gain up to 375, which is how fast the wheelie angle drops once the button is
        // released.
        bikeBrakes = Defs.kBaseBrakes + GameEngineMath.ScaleValueWithSourceClamped(brakesUpgrades, 0f, Defs.kMaxUpgrades, 0f, 375f);

        // This multiplier is not added to a base. It runs from 0.9 to 1.05 and scales only the
        // angle-dependent part of the engine pitch.
        enginePitchMultiplier = GameEngineMath.ScaleValueWithSourceClamped(speedUpgrades, 0f, Defs.kMaxUpgrades, 0.9f, 1.05f);
    }
    
    /// <summary>
    /// Sets the driver's position on a specific lane (GameObject).
    /// </summary>
    /// <param name="lane">Lane to set the bike to.</param>
    /// <param name="posX">Position on x-axis on lane.</param>
    public void SetPositionToLane(GameObject lane, float posX)
    {
        // The bike is pinned to z = 0 and sits kLaneDistanceY above the lane's pivot.
        transform.position = new Vector3(posX, lane.transform.position.y + kLaneDistanceY, 0);
    }
    
    /// <summary>
    /// Occurs every frame.
    /// </summary>
    void Update ()
    {
        // If the bike can drive and hasn't reacted yet and the mouse was clicked - then do:
        if (!reacted && AllowDrive && Input.GetMouseButtonDown(0))
        {
            // Only the first click after AllowDrive records a reaction time. StartGameMode clears
            // reacted; Reset does not.
            reacted = true;
            stats.SetReactionTime();
        }

        //Allow acceleration again once the player clicks
        if (forbidAccelerate)
        {
            // Acceleration is re-enabled only by a fresh press. Holding the button through an
            // insured hit keeps the bike from accelerating.
            if (Input.GetMouseButtonDown(0))
            {
                forbidAccelerate = false;
            }
        }
        
        // if the game is in demo mode do:
        if (DemoMode)
        {
            // If the bike is far right do
            if (transform.position.x > Defs.kDemoScreenX)
            {
                // Move main camera to the right by difference of screen borders and how far right the bike is
                Vector3 position = MainCamera.position;
                // The camera follows only once the bike passes kDemoScreenX, keeping the bike at
                // that x offset on screen. Nothing here moves the camera back left.
                position.x = transform.position.x - Defs.kDemoScreenX;
                MainCamera.position = position;
            }
        }
    }
    
    /// <summary>
    /// Starts the game mode.
    /// Resets and registers all necessary variables.
    /// </summary>
    public void StartGameMode()
    {
        // Reset uses the vehicle, so ApplyVehicle must have run first. Reset leaves reacted and
        // AllowDrive alone, so they are cleared below.
        Reset();
        
        DemoMode = false;
        DemoAccelerate = false;
        reacted = false;
        AllowDrive = false;

        vehicle.audio.pitch = Defs.kEngineBasePitch;
        vehicle.audio.volume = 1.0f;
        
        if (audioPlayer.on)
        {
            vehicle.audio.Play();
        }
        
        // Insurance is read once per round. ActivateInsurance later clears both this flag and the
        // profile, so a second hit explodes.
        IsInsured = GameEngineSingleton<GameProfile>.Instance.IsInsured();
    }

    /// <summary>
    /// Starts the demo mode.
    /// Resets and registers all necessary variables for the demo mode.
    /// </summary>
    public void StartDemoMode()
    {
        // Demo mode drives without reacted, because FixedUpdate also moves the bike when DemoMode
        // is set.
        Reset();
        
        DemoMode = true;
        DemoAccelerate = true;
        // FixedUpdate keeps forcing the volume to 0 for as long as DemoMode is set.
        vehicle.audio.volume = 0f;
        vehicle.audio.Stop();
    }
    
    /// <summary>
    /// Resets the rotation.
    /// </summary>
    public void ResetRotation()
    {
        rotationZ = 0f;
        transform.rotation = Quaternion.Euler(Vector3.zero);
    }
    
    /// <summary>
    /// Resets the state of the bike.
    /// </summary>
    public void Reset()
    {
        // Rebuild also ends here. Setting invulnerableBlinksLeft to -1 means no blinking is
        // active.
        ResetRotation();
        
        // It isn't exploded
        isExploded = false;
        timeSinceExploded = 0f;
        
        HasFinished = false;
        timeSinceFinished = 0f;
        
        IsHalted = false;

        // Resets the wheels
        vehicle.ResetWheels();
        
        // Resets invulnerability
        invulnerableBlinksLeft = -1;
        forbidAccelerate = false;
        didGetInvulnerable = false;
    }
    
    /// <summary>
    /// Occurs every physics frame.
    /// </summary>
    void FixedUpdate()
    {
        // Every step below uses the vehicle, and the vehicle exists only after ApplyVehicle.
        if (vehicle == null)
        {
            return;
        }
        
        // If the bike is in blinking state and it's time to initiate blink do:
        if (IsInvulnerable())
        {
            // Time.deltaTime inside FixedUpdate is the fixed step length. Visibility toggles once
            // every kBlinkTime (0.1 s).
            timeInBlinkState += Time.deltaTime;
            
            if (timeInBlinkState >= kBlinkTime)
            {
                ChangeBlink();
            }
        }
        
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(transform.position);
        
        // If the race has finished add time
        if (HasFinished) 
        {
            timeSinceFinished += Time.deltaTime;
        }
        
        // If the bike is exploded do:
        if (isExploded)
        {
            // Engine volume is forced to 0 on every step while the bike is exploded.
            vehicle.audio.volume = 0f;
            
            // Add to timer
            timeSinceExploded += Time.deltaTime;
            
            // After kExplosionDeathTime seconds rebuild the bike
            if (timeSinceExploded > Defs.kExplosionDeathTime)
            {
                // This runs every step after kExplosionDeathTime. Without CanRespawn, Rebuild does
                // nothing, so the bike stays exploded and the timer keeps growing.
                Rebuild();
            }
        }
        // if the bike isn't exploded do this:
        else
        {
            // If the player has reacted or the game is in demo mode, and the bike isn't halted, drive
            if ((reacted || DemoMode) && !IsHalted)
            {
                // The bike drives only after the player's first click, or in demo mode, and never
                // while halted.
                bool doAccelerate = false;
                
                //If in demo mode, the demo mode determines whether the bike is accelerating
                if (DemoMode)
                {
                    doAccelerate = DemoAccelerate;
                } else
                {
                    //If not in demomode, the player determines whether the bike is accelerating
                    doAccelerate = Input.GetMouseButton(0) && !forbidAccelerate;
                }
                
                // if the bike is accelerating:
                if (doAccelerate)
                {
                    // Wheel spins faster
                    rotationZ += bikeAcceleration * Time.deltaTime;
                    
                    // If the wheel has rotated more than 55 degrees cap it there
                    if (rotationZ > 55f)
                    {
                        // The wheelie angle caps at 55 degrees. With bikeAcceleration 200 and a
                        // 0.02 s step, the angle rises 4 per step and hits the cap after 14 steps.
                        rotationZ = 55f;
                    }
                } 
                // If the player is braking:
                else
                {
                    // Releasing the button lowers the angle at bikeBrakes per second. The angle
                    // clamps at 0, which is flat.
                    rotationZ -= bikeBrakes * Time.deltaTime;
                    
                    if (rotationZ < 0f)
                    {
                        rotationZ = 0f;
                    }
                }

                // Set the speed
                speed = bikeBaseSpeed + (rotationZ * bikeBaseSpeedIncrease);

                // Bikes that cannot wheelie are never tilted. rotationZ still builds, though, and
                // drives speed, pitch and obstacle hits.
                if (vehicle.CanWheelie)
                {
                    transform.rotation = Quaternion.Euler(0, 0, rotationZ);
                }
                
                // Get the change in position
                Vector3 position = transform.position;
                // This is the distance covered in this step. It is reused for wheel spin.
                float movementSpeed = speed * Time.deltaTime;
                position.x += movementSpeed;
                
                // If the bike has reached the right edge - move it back to the left on the next lane down and let the scroller know it needs to scroll down
                if (position.x > 5.175f && HasFinished == false && DemoMode == false)
                {
                    // The lane spans x from -5.175 to 5.175. Each wrap drops the bike 3.5 and asks
                    // the scroller for the same 3.5, so bike and lanes stay aligned. After the
                    // finish and in demo mode the bike never wraps.
                    position.x = -5.175f;
                    position.y -= 3.5f;
                    laneScroller.ScrollDown(3.5f);
                }

                // Finally change the position
                transform.position = position;
                
                //Adjust the engine pitch after speed
                vehicle.audio.pitch = Defs.kEngineBasePitch + (rotationZ * 0.045f * enginePitchMultiplier);

                // Rotates all rear wheels
                int j = 0; 
                // Rear wheels turn 225 degrees per unit travelled. At 0.5 units in a step, that is
                // a 112.5 degree turn.
                while (j < vehicle.rearWheels.Length)
                {
                    Transform wheel = vehicle.rearWheels[j];
                    wheel.Rotate(0f, 0f, (-movementSpeed * 225f));
                    j++;
                }
              
                //Adjust front wheel speed when stopping by braking
                if (rotationZ <= Mathf.Epsilon)
                {
                    // While the bike is flat the front wheel tracks the speed. During a wheelie it
                    // coasts down by 1 per second and stops at 0.
                    wheelFrontSpeed = speed;
                } else
                {
                    wheelFrontSpeed -= 1f * Time.deltaTime;
                    
                    if (wheelFrontSpeed < 0f)
                    {
                        wheelFrontSpeed = 0f;
                    }
                }
                
                // Wheelie-capable vehicles spin the front wheel from wheelFrontSpeed; others spin
                // it from the distance travelled this step.
                vehicle.frontWheel.Rotate(0f, 0f, (vehicle.CanWheelie ? -wheelFrontSpeed * Time.deltaTime : -movementSpeed) * 225f);
                
                //Emit particles at the back wheel if accelerating
                if (doAccelerate)
                {
                    // Particles start 0.15 behind and 0.25 below the bike's pivot, near the rear
                    // wheel.
                    Vector3 pos = transform.position;
                    pos.x -= 0.15f;
                    pos.y -= 0.25f;
                    
                    particleEmitter.Emit(pos);
                }
            } else
            {
                // When the bike is not driving, the engine idles at base pitch.
                vehicle.audio.pitch = Defs.kEngineBasePitch;
            }

            if (DemoMode)
            {
                vehicle.audio.volume = 0f;
            } else if (HasFinished)
            {
                // After the finish the engine fades by 0.25 per second, so full volume reaches
                // silence in 4 s.
                float finishVolume = vehicle.audio.volume;
                finishVolume -= 0.25f * Time.deltaTime;
                
                if (finishVolume < 0f)
                {
                    finishVolume = 0f;
                }

                vehicle.audio.volume = finishVolume;
            }
        }
    }
    
    /// <summary>
    /// Returns if bike is in wheelie state.
    /// </summary>
    /// <returns>Bool in wheelie state.</returns>
    private bool IsWheelie()
    {
        return rotationZ > 0;
    }
    
    /// <summary>
    /// Occurs when driver enters trigger.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        // In demo mode the triggers control the acceleration.
        if (DemoMode)
        {
            // In demo mode, tagged triggers switch acceleration and obstacles are ignored.
            if (other.gameObject.CompareTag("BikeDown"))
            {
                DemoAccelerate = false;
            }
            else if (other.gameObject.CompareTag("BikeRev"))
            {
                DemoAccelerate = true;
            }
        } 
        else if (other.gameObject.CompareTag("Obstacle") && !DemoMode && !isExploded && rotationZ > Mathf.Epsilon)
        {
            // Obstacles count only during a wheelie. A flat bike passes through them.
            CheckExplode();
        }
    }
    
    /// <summary>
    /// Enables invulnerability.
    /// </summary>
    private void GetInvulnerable()
    {
        // With the immediate first blink, 8 blinks at kBlinkTime give about 0.7 s of
        // invulnerability.
        invulnerableBlinksLeft = 8;
        // Forbid accelerating until the player clicks again
        forbidAccelerate = true;
        // The first toggle happens at once so the blinking shows on the frame of the hit.
        ChangeBlink();
        didGetInvulnerable = true;
    }
    
    /// <summary>
    /// Changes blink state.
    /// </summary>
    private void ChangeBlink()
    {
        // Subtract how many blinks have we used
        invulnerableBlinksLeft--;
        
        // Get if bike is showing
        bool isShowing = vehicle.IsShowing();
        // Each call flips visibility, so the bike alternates between hidden and shown.
        vehicle.Show(!isShowing);
        
        // Reset time in blink state
        timeInBlinkState = 0;
        
        //Finished blinking
        if (invulnerableBlinksLeft == 0)
        {
            // The bike is shown at the end whatever the toggle parity was. Blinks then return to
            // -1, meaning inactive.
            vehicle.Show(true);
            invulnerableBlinksLeft = -1;
        }
    }

    /// <summary>
    /// Activates insurance.
    /// </summary>
    private void ActivateInsurance()
    {
        // Insurance is used up both in the profile and locally, so the next hit explodes.
        GetInvulnerable();
        stats.ShowInsurance(false);

        audioPlayer.PlayInsurance();

        GameEngineSingleton<GameProfile>.Instance.ResetInsurance();
        IsInsured= false;
        
        //Forbid acceleration
        forbidAccelerate = true;
    }
    
    /// <summary>
    /// Happens when driver has entered a trigger and is staying there.
    /// </summary>
    /// <param name="other">Other collider.</param>
    public void OnTriggerStay(Collider other)
    {
        // The stay check catches an obstacle already touching when a wheelie starts or when
        // invulnerability ends.
        if (!DemoMode && !isExploded && rotationZ > Mathf.Epsilon && other.gameObject.CompareTag("Obstacle"))
        {
            CheckExplode();
        }
    }
    
    /// <summary>
    /// Determines invulnerability.
    /// </summary>
    /// <returns>Bool if is invulnerable.</returns>
    private bool IsInvulnerable()
    {
        // Both -1 (inactive) and 0 count as not invulnerable.
        return invulnerableBlinksLeft > 0;
    }

    /// <summary>
    /// Checks if player should explode.
    /// </summary>
    private void CheckExplode()
    {
        // A hit while blinking neither uses insurance nor explodes.
        if (IsInvulnerable())
        {
            return;
        }

        if (IsInsured)
        {
            ActivateInsurance();
        } else
        {
            Explode();
        }
    }

    /// <summary>
    /// Makes the bike explode.
    /// </summary>
    private void Explode()
    {
        // isExploded stops driving in FixedUpdate and blocks any further obstacle checks.
        isExploded = true;

        // Hide body and driver
        vehicle.Body.SetActive(false);
        vehicle.Driver.SetActive(false);

        // Explode into particle bits
        particleEmitter.Burst(transform.position);

        // Hide wheels
        vehicle.WheelsTakeOff();

        audioPlayer.PlayOneShot(clipExplosion, 1f, 1f);

        stats.ShowTimer(false);
    }
    
    /// <summary>
    /// Rebuilds the bike (after explosion).
    /// </summary>
    /// <param name="force">Bool that determines if rebuilding should be forced. If true - respawn ignored.</param>
    public void Rebuild(bool force = false)
    {
        // Without CanRespawn or force nothing changes. FixedUpdate calls this again on every step.
        if (CanRespawn || force)
        {
            // Show body and driver
            vehicle.Body.SetActive(true);
            vehicle.Driver.SetActive(true);

            // Show wheels
            vehicle.ResetWheels();

            // Reset audio
            vehicle.audio.volume = 1f;

            // Reset driver back to start
            Reset();
        }
    }
    
    /// <summary>
    /// Sets the color of the bike's vehicle.
    /// </summary>
    /// <param name="color">Color to set.</param>
    public void SetColor(Color color)
    {
        // Colors set before ApplyVehicle are ignored. ApplyVehicle repaints with the colorizer's
        // last color.
        if (vehicle != null)
        {
            vehicle.SetColor(color);
        }
    }
}

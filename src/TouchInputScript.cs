/*
 * Provides the in-race touch controls: an immediate-mode GUI pass draws the pause and back buttons
 * and a rotatable steering wheel, and a per-frame touch pass on Android turns finger positions
 * into pedal flags and a steering ratio. Awake must run first because it finds the GUITexture
 * objects, picks the layout from the saved steering setting, scales the sizes to the screen width
 * and caches the wheel's pixel geometry that both OnGUI and Update read. Update writes
 * TextureWheelRotAngle and OnGUI reads it to rotate the drawn wheel. Pausing works by setting
 * Time.timeScale to zero and restoring the value captured in Awake.
 */
using System;
[Serializable]
public class TouchInputScript : UnityEngine.MonoBehaviour
{
    public LapTimeManagerScript LapTimeManager;
    private float sw;
    private float sh;
    public UnityEngine.GUITexture GUITextureButtonBrake;
    public UnityEngine.GUITexture GUITextureButtonGas;

    public UnityEngine.Texture2D TextureTextGamePaused;
    public UnityEngine.Texture2D TextureButtonPause;
    public UnityEngine.Texture2D TextureButtonBack;
    private bool GamePaused = false;
    public UnityEngine.GUIStyle StyleButtonPause;
    private float ButtonPauseWidth;
    private float ButtonPauseHeight;
    public UnityEngine.GUIStyle StyleButtonBack;
    private float ButtonBackWidth;
    private float ButtonBackHeight;


    public UnityEngine.Texture2D TextureWheel;
    public UnityEngine.GUITexture GUITextureWheel;
    public UnityEngine.GUITexture GUITextureWheelHelper;
    public float GUITextureWheelWidthInPixels;
    public float GUITextureWheelHeightInPixels;
    public float GUITextureWheelWidthHalfInPixels;
    public float GUITextureWheelHeightHalfInPixels;
    public float GUITextureWheelPosXInPixels;
    public float GUITextureWheelPosYInPixels;
    /// <summary>
    /// Rotation in degrees applied to the drawn wheel in OnGUI; Update sets it from
    /// RotationAngleInDegrees for the Full type or from TurningRatio times MaximumAngle for the
    /// Half type.
    /// </summary>
    private float TextureWheelRotAngle;
    private UnityEngine.Vector2 pivotPoint;

    public bool BrakePedalTouched = false;
    public bool GasPedalTouched = false;
    public bool WheelTouched = false;
    private float DefaultTimeScale;

    public int SteeringMode;
    public int SteeringWheelType;
    /// <summary>
    /// Steering output kept in -1..1: set directly from the touch offset for the Half type, or
    /// derived as RotationAngleInDegrees / MaximumAngle for the Full type.
    /// </summary>
    public float TurningRatio = 0;
    public float NewRotationAngleInDegrees = 0;
    public float RotationAngleInDegrees = 0;
    public float PreviousRotationAngleInDegrees = 0;
    public float MaximumAngle;
    public float RevertSpeed;

    public UnityEngine.GUIText GUITextHelper;
    private float posX;
    private float posY;
    /// <summary>
    /// Finger being tracked on the Full wheel, where -1 means none; it is set on a Began touch and
    /// set back to -1 on Ended or Canceled.
    /// </summary>
    public int ScrollTouchID;
    public UnityEngine.Vector2 ScrollTouchOrigin;
    public float SlideMagnitudeX = 0;
    public float SlideMagnitudeY = 0;
    /// <summary>
    /// Touch offset from the helper centre captured on Began; its angle from straight up is
    /// subtracted from every later angle so the wheel does not jump to the finger's direction.
    /// </summary>
    public UnityEngine.Vector3 Nollavektori;
    public virtual void OnGUI()
    {
        sw = UnityEngine.Screen.width;
        sh = UnityEngine.Screen.height;

        // Screen size is read on every GUI pass, so every rectangle below is given as fractions of
        // the current screen and follows resolution changes.
        if (GamePaused)
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(sw * 0.25f, sh * 0.35f, sw * 0.5f, sh * 0.18f), TextureTextGamePaused, UnityEngine.ScaleMode.ScaleToFit, true);
        
        ButtonPauseWidth = 0.08f;
        ButtonPauseHeight = 0.15f;
        
        // Pause button in the top-right corner, 8% of screen width by 15% of height; a click
        // toggles between a zero time scale and DefaultTimeScale.
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(sw * 0.91f, sh * 0.01f, sw * ButtonPauseWidth, sh * ButtonPauseHeight), TextureButtonPause, StyleButtonPause))
        {
            if (UnityEngine.Time.timeScale == 0)
            {
                UnityEngine.Time.timeScale = DefaultTimeScale;
                GamePaused = false;
                // Audio is unpaused only when music or sound effects are enabled; both preferences
                // default to 1, meaning on.
                if (UnityEngine.PlayerPrefs.GetInt("MusicOn", 1) != 0 || UnityEngine.PlayerPrefs.GetInt("SFX", 1) != 0)
                    UnityEngine.AudioListener.pause = false;
            }
            else if (!LapTimeManagerScript.LoadResultsSceneCalled)
            {
                // Pausing is refused once the results scene has been requested, so the race cannot
                // be frozen during that transition.
                UnityEngine.Time.timeScale = 0;
                GamePaused = true;
                if (UnityEngine.PlayerPrefs.GetInt("MusicOn", 1) != 0 || UnityEngine.PlayerPrefs.GetInt("SFX", 1) != 0)
                    UnityEngine.AudioListener.pause = true;
            }

        }
        
        ButtonBackWidth = 0.08f;
        ButtonBackHeight = 0.15f;
        // Back button sits just left of the pause button; if the game is paused it first restores
        // time scale and audio, because timeScale would otherwise stay at zero in the next scene.
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(sw * 0.825f, sh * 0.01f, sw * ButtonBackWidth, sh * ButtonBackHeight), TextureButtonBack, StyleButtonBack))
        {
            if (GamePaused == true)
            {
                UnityEngine.Time.timeScale = DefaultTimeScale;
                UnityEngine.AudioListener.pause = false;
                UnityEngine.Application.LoadLevel("SelectLevel");
            }
            else if (!GamePaused)
                UnityEngine.Application.LoadLevel("SelectLevel");
        }

        // Draw Steering wheel
        if (SteeringMode == SteeringModeType.Wheel)
        {
            // GUI coordinates grow downward while GUITexture positions grow upward, so the pivot's
            // y is flipped: Screen.height minus the wheel's bottom edge minus half its height
            // gives the wheel's centre.
            pivotPoint = new UnityEngine.Vector2(GUITextureWheelPosXInPixels + GUITextureWheelWidthHalfInPixels, UnityEngine.Screen.height - GUITextureWheelPosYInPixels - GUITextureWheelHeightHalfInPixels);
            UnityEngine.GUIUtility.RotateAroundPivot(TextureWheelRotAngle, pivotPoint);
            // The same flip places the top of the rect at sh - posY - height, so the drawn texture
            // covers the area where the GUITextureWheel sits.
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(GUITextureWheelPosXInPixels, sh - GUITextureWheelPosYInPixels - GUITextureWheelHeightInPixels, GUITextureWheelWidthInPixels, GUITextureWheelHeightInPixels), TextureWheel, UnityEngine.ScaleMode.ScaleToFit, true);
        }
    }

    public virtual void Awake()
    {

        // GameObject.Find returns null when no object has that name, and the GetComponent call
        // then throws, so the scene needs an object named LapTimeManager.
        LapTimeManager = (LapTimeManagerScript)UnityEngine.GameObject.Find("LapTimeManager").GetComponent(typeof(LapTimeManagerScript));
        // Captured once so that resuming from pause, or leaving while paused, restores whatever
        // time scale the scene started with.
        DefaultTimeScale = UnityEngine.Time.timeScale;

        // InitializeGUITextures must run before the layout code below, since every later step
        // writes to the GUITexture fields it fills.
        LoadTextures();
        InitializeGUITextures();

        // Without a saved preference the wheel layout is used.
        SteeringMode = UnityEngine.PlayerPrefs.GetInt("Steering", SteeringModeType.Wheel);

        UnityEngine.Vector3 scratchPosition;
        UnityEngine.Rect scratchInset;

        // Tilt layout: only the brake is moved, to the bottom-left corner at viewport (0.03,
        // 0.01); the gas button keeps its scene position.
        if (SteeringMode == SteeringModeType.Tilt)
        {
            scratchPosition = GUITextureButtonBrake.transform.position;
            scratchPosition.x = 0.03f;
            GUITextureButtonBrake.transform.position = scratchPosition;
            scratchPosition = GUITextureButtonBrake.transform.position;
            scratchPosition.y = 0.01f;
            GUITextureButtonBrake.transform.position = scratchPosition;
            scratchPosition = GUITextureButtonBrake.transform.position;
            scratchPosition.z = 0;
            GUITextureButtonBrake.transform.position = scratchPosition;
        }
        else if (SteeringMode == SteeringModeType.Wheel)
        {
            // The type is set to Half unconditionally, so the Half sizes, MaximumAngle 90 and the
            // Half touch handling in Update are what run.
            SteeringWheelType = ClassSteeringWheelTypes.Half;
            RevertSpeed = 4;

            // Full layout: a 225-pixel wheel that can turn up to one full turn either way, inside
            // a 600-pixel helper area used for hit testing.
            if (SteeringWheelType == ClassSteeringWheelTypes.Full)
            {
                MaximumAngle = 360;
                scratchInset = GUITextureWheel.pixelInset;
                scratchInset.width = 225;
                GUITextureWheel.pixelInset = scratchInset;
                scratchInset = GUITextureWheel.pixelInset;
                scratchInset.height = 225;
                GUITextureWheel.pixelInset = scratchInset;
                scratchInset = GUITextureWheelHelper.pixelInset;
                scratchInset.width = 600;
                GUITextureWheelHelper.pixelInset = scratchInset;
                scratchInset = GUITextureWheelHelper.pixelInset;
                scratchInset.height = 600;
                GUITextureWheelHelper.pixelInset = scratchInset;
                scratchPosition = GUITextureWheel.transform.position;
                scratchPosition.y = -0.025f;
                GUITextureWheel.transform.position = scratchPosition;
                scratchPosition = GUITextureWheelHelper.transform.position;
                scratchPosition.y = -0.025f;
                GUITextureWheelHelper.transform.position = scratchPosition;
            }
            else if (SteeringWheelType == ClassSteeringWheelTypes.Half)
            {
                // Half layout: a 275-pixel wheel tilting at most 90 degrees; on an 800 by 480
                // screen the y of -0.275 puts its origin 132 pixels below the bottom edge, so
                // about half of the wheel is off screen.
                MaximumAngle = 90;
                scratchInset = GUITextureWheel.pixelInset;
                scratchInset.width = 275;
                GUITextureWheel.pixelInset = scratchInset;
                scratchInset = GUITextureWheel.pixelInset;
                scratchInset.height = 275;
                GUITextureWheel.pixelInset = scratchInset;
                scratchInset = GUITextureWheelHelper.pixelInset;
                scratchInset.width = 600;
                GUITextureWheelHelper.pixelInset = scratchInset;
                scratchInset = GUITextureWheelHelper.pixelInset;
                scratchInset.height = 600;
                GUITextureWheelHelper.pixelInset = scratchInset;
                scratchPosition = GUITextureWheel.transform.position;
                scratchPosition.x = -0.015f;
                GUITextureWheel.transform.position = scratchPosition;
                scratchPosition = GUITextureWheelHelper.transform.position;
                scratchPosition.x = -0.015f;
                GUITextureWheelHelper.transform.position = scratchPosition;
                scratchPosition = GUITextureWheel.transform.position;
                scratchPosition.y = -0.275f;
                GUITextureWheel.transform.position = scratchPosition;
                scratchPosition = GUITextureWheelHelper.transform.position;
                scratchPosition.y = -0.275f;
                GUITextureWheelHelper.transform.position = scratchPosition;
            }
            // In wheel mode the brake moves to the lower right (0.72, 0.01), keeping it clear of
            // the wheel on the left.
            scratchPosition = GUITextureButtonBrake.transform.position;
            scratchPosition.x = 0.72f;
            GUITextureButtonBrake.transform.position = scratchPosition;
            scratchPosition = GUITextureButtonBrake.transform.position;
            scratchPosition.y = 0.01f;
            GUITextureButtonBrake.transform.position = scratchPosition;
            scratchPosition = GUITextureButtonBrake.transform.position;
            scratchPosition.z = 0;
            GUITextureButtonBrake.transform.position = scratchPosition;
        }


        // Scaling must follow the size assignments above and precede the caching below, because
        // the cached pixel values feed OnGUI's drawing and pivot.
        ScaleGUITextures();

        GUITextureWheelWidthInPixels = GUITextureWheel.pixelInset.width;
        GUITextureWheelHeightInPixels = GUITextureWheel.pixelInset.height;
        GUITextureWheelWidthHalfInPixels = GUITextureWheelWidthInPixels / 2;
        GUITextureWheelHeightHalfInPixels = GUITextureWheelHeightInPixels / 2;
        // GUITexture positions are viewport fractions from 0 to 1, so multiplying by screen size
        // gives the pixel origin that OnGUI uses.
        GUITextureWheelPosXInPixels = GUITextureWheel.transform.position.x * UnityEngine.Screen.width;
        GUITextureWheelPosYInPixels = GUITextureWheel.transform.position.y * UnityEngine.Screen.height;

        // Center the wheel for calculating the angle
        {
            // Shifts the larger helper left and down by half the size difference so both centres
            // match; on an 800-pixel-wide screen, (600 - 275) / 2 / 800 = 0.203, moving the
            // helper's x from -0.015 to about -0.218.
            var positionDeltaX = (GUITextureWheelHelper.pixelInset.width - GUITextureWheel.pixelInset.width) / 2 / UnityEngine.Screen.width;
            scratchPosition = GUITextureWheelHelper.transform.position;
            scratchPosition.x = GUITextureWheel.transform.position.x - positionDeltaX;
            GUITextureWheelHelper.transform.position = scratchPosition;

            var positionDeltaY = (GUITextureWheelHelper.pixelInset.height - GUITextureWheel.pixelInset.height) / 2 / UnityEngine.Screen.height;
            scratchPosition = GUITextureWheelHelper.transform.position;
            scratchPosition.y = GUITextureWheel.transform.position.y - positionDeltaY;
            GUITextureWheelHelper.transform.position = scratchPosition;
        }
    }

    public virtual void Update()
    {
        // Touch handling runs only on Android; on other platforms the pedal flags and steering
        // values are never written here.
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {

            // Reset value
            WheelTouched = false;
            // Flags are cleared every frame and set again by any touch over a control, so lifting
            // the finger releases the control in the next frame.
            BrakePedalTouched = false;
            GasPedalTouched = false;

            if (SteeringMode == SteeringModeType.Tilt)
            {
                foreach (UnityEngine.Touch touchIterator in UnityEngine.Input.touches)
                {
                    // The guard keeps a flag true once any earlier touch this frame hit the
                    // control, so a later touch that misses cannot clear it.
                    if (!BrakePedalTouched)
                        BrakePedalTouched = GUITextureButtonBrake.HitTest(touchIterator.position);

                    if (!GasPedalTouched)
                        GasPedalTouched = GUITextureButtonGas.HitTest(touchIterator.position);
                }
            }
            else if (SteeringMode == SteeringModeType.Wheel)
            {
                foreach (UnityEngine.Touch touchIterator in UnityEngine.Input.touches)
                {
                    if (SteeringWheelType == ClassSteeringWheelTypes.Full)
                    {
                        if (GUITextureWheelHelper.guiTexture.HitTest(touchIterator.position))
                        {
                            // Only the first finger to land on the wheel is tracked; its origin
                            // and zero-reference vector are stored and the slide magnitudes are
                            // reset.
                            if (touchIterator.phase == UnityEngine.TouchPhase.Began)
                            {
                                if (ScrollTouchID == -1)
                                {
                                    ScrollTouchID = touchIterator.fingerId;
                                    ScrollTouchOrigin = touchIterator.position;
                                    SlideMagnitudeX = 0;
                                    SlideMagnitudeY = 0;

                                    // Touch offset in pixels from the helper's origin plus half
                                    // its inset size, the same point used as its centre when the
                                    // helper was aligned with the wheel in Awake.
                                    posX = touchIterator.position.x - GUITextureWheelHelper.guiTexture.pixelInset.width / 2 - GUITextureWheelHelper.transform.position.x * UnityEngine.Screen.width;
                                    posY = touchIterator.position.y - GUITextureWheelHelper.guiTexture.pixelInset.height / 2 - GUITextureWheelHelper.transform.position.y * UnityEngine.Screen.height;

                                    Nollavektori = new UnityEngine.Vector3(posX, posY, 0);
                                }
                                // Returns from Update entirely, so any later touches and the wheel
                                // update below are skipped for this frame.
                                return;
                            }
                            else if (touchIterator.phase == UnityEngine.TouchPhase.Canceled || touchIterator.phase == UnityEngine.TouchPhase.Ended)
                                ScrollTouchID = -1;

                            // Ended or Canceled touches still fall through, so the finger's last
                            // position is applied before tracking stops.
                            WheelTouched = true;
                            posX = touchIterator.position.x - GUITextureWheelHelper.guiTexture.pixelInset.width / 2 - GUITextureWheelHelper.transform.position.x * UnityEngine.Screen.width;
                            posY = touchIterator.position.y - GUITextureWheelHelper.guiTexture.pixelInset.height / 2 - GUITextureWheelHelper.transform.position.y * UnityEngine.Screen.height;

                            // Vector3.Angle is unsigned (0 to 180 from straight up), so the side
                            // of the finger is taken from posX below rather than from the angle.
                            NewRotationAngleInDegrees = UnityEngine.Vector3.Angle(new UnityEngine.Vector3(0, 1, 0), new UnityEngine.Vector3(posX, posY, 0));

                            NewRotationAngleInDegrees -= UnityEngine.Vector3.Angle(new UnityEngine.Vector3(0, 1, 0), Nollavektori);   // On touch press the "wheel" is set directly to point towards the new direction, so this is to prevent unwanted jump

                            // On the right half a growing angle from up means turning clockwise,
                            // on the left half the opposite, so the frame delta is added or
                            // subtracted accordingly.
                            if (posX > 0)
                                RotationAngleInDegrees += (NewRotationAngleInDegrees - PreviousRotationAngleInDegrees);
                            else
                                RotationAngleInDegrees -= (NewRotationAngleInDegrees - PreviousRotationAngleInDegrees);

                            // Clamped to ±MaximumAngle, which for the Full type is ±360 degrees.
                            if (RotationAngleInDegrees > MaximumAngle)
                                RotationAngleInDegrees = MaximumAngle;
                            else if (RotationAngleInDegrees < -MaximumAngle)
                                RotationAngleInDegrees = -MaximumAngle;

                            // Storing this frame's angle makes the next frame apply only the
                            // change since now, so the rotation accumulates in small steps.
                            PreviousRotationAngleInDegrees = NewRotationAngleInDegrees;
                        }
                    }
                    else if (SteeringWheelType == ClassSteeringWheelTypes.Half)
                    {
                        if (GUITextureWheelHelper.guiTexture.HitTest(touchIterator.position))
                        {
                            WheelTouched = true;

                            posX = touchIterator.position.x - GUITextureWheelHelper.guiTexture.pixelInset.width / 2 - GUITextureWheelHelper.transform.position.x * UnityEngine.Screen.width;

                            // Ratio of the horizontal offset to half the wheel width; with a
                            // 275-pixel wheel a touch 68.75 pixels right of centre gives 0.5,
                            // which draws at 0.5 × 90 = 45 degrees.
                            TurningRatio = posX / (GUITextureWheel.guiTexture.pixelInset.width / 2);

                            if (TurningRatio < -1)
                                TurningRatio = -1;
                            else if (TurningRatio > 1)
                                TurningRatio = 1;
                        }
                    }

                    // Pedals are tested for every touch in wheel mode as well, so steering and
                    // pressing a pedal can happen with two fingers at once.
                    if (!BrakePedalTouched)
                        BrakePedalTouched = GUITextureButtonBrake.HitTest(touchIterator.position);

                    if (!GasPedalTouched)
                        GasPedalTouched = GUITextureButtonGas.HitTest(touchIterator.position);
                }

                if (WheelTouched)
                {
                    if (SteeringWheelType == ClassSteeringWheelTypes.Full)
                        TextureWheelRotAngle = RotationAngleInDegrees;
                    else if (SteeringWheelType == ClassSteeringWheelTypes.Half)
                        TextureWheelRotAngle = TurningRatio * MaximumAngle;
                }

                // Center wheel when not touched
                if (!WheelTouched)
                {
                    if (SteeringWheelType == ClassSteeringWheelTypes.Full)
                    {
                        // Mathf.Lerp clamps t to 0..1; at 60 fps t = 4 / 60 ≈ 0.067, removing
                        // about 6.7% of the remaining angle per frame, and any frame longer than
                        // 0.25 s snaps the wheel straight to zero.
                        RotationAngleInDegrees = UnityEngine.Mathf.Lerp(RotationAngleInDegrees, 0, RevertSpeed * UnityEngine.Time.deltaTime);
                        // Previous is kept equal to the decayed angle so the next touch measures
                        // its delta from the wheel's current position.
                        PreviousRotationAngleInDegrees = RotationAngleInDegrees;
                        TextureWheelRotAngle = RotationAngleInDegrees;
                    }
                    else if (SteeringWheelType == ClassSteeringWheelTypes.Half && UnityEngine.Input.touchCount != 0)
                    {
                        TurningRatio = UnityEngine.Mathf.Lerp(TurningRatio, 0, RevertSpeed * UnityEngine.Time.deltaTime);
                        TextureWheelRotAngle = TurningRatio * MaximumAngle;
                    }
                }

                // On each frame (even when there is no more input from user) when "Half" SteeringWheelType, center the Wheel 
                if (UnityEngine.Input.touchCount == 0)
                {
                    if (SteeringWheelType == ClassSteeringWheelTypes.Half)
                    {
                        TurningRatio = UnityEngine.Mathf.Lerp(TurningRatio, 0, RevertSpeed * UnityEngine.Time.deltaTime);
                        TextureWheelRotAngle = TurningRatio * MaximumAngle;
                    }
                }

                // For the Full type the ratio is derived from the accumulated angle; 180 degrees
                // out of 360 gives 0.5.
                if (SteeringWheelType == ClassSteeringWheelTypes.Full)
                    TurningRatio = RotationAngleInDegrees / MaximumAngle;
            }
        }
    }

    /// <summary>
    /// Scales wheel, helper and pedal sizes by screen width over an 800-pixel reference; on a
    /// 1600-pixel-wide screen the factor is 2 and a 275-pixel wheel becomes 550. Height uses the
    /// width factor too, keeping proportions, and only sizes change, not positions. Each call
    /// multiplies the current sizes again, so calling it twice compounds the scale.
    /// </summary>
    public virtual void ScaleGUITextures()
    {
        const float currentScreenResolutionWidth = 800;
        var scalingFactor = UnityEngine.Screen.width / currentScreenResolutionWidth;
        UnityEngine.Rect scratchRect;
        // Steering wheel and its helper
        {
            var wheelScaledWidth = GUITextureWheel.pixelInset.width * scalingFactor;
            scratchRect = GUITextureWheel.pixelInset;
            scratchRect.width = wheelScaledWidth;
            GUITextureWheel.pixelInset = scratchRect;

            var wheelScaledHeight = GUITextureWheel.pixelInset.height * scalingFactor;
            scratchRect = GUITextureWheel.pixelInset;
            scratchRect.height = wheelScaledHeight;
            GUITextureWheel.pixelInset = scratchRect;

            var wheelHelperScaledWidth = GUITextureWheelHelper.pixelInset.width * scalingFactor;
            scratchRect = GUITextureWheelHelper.pixelInset;
            scratchRect.width = wheelHelperScaledWidth;
            GUITextureWheelHelper.pixelInset = scratchRect;

            var wheelHelperScaledHeight = GUITextureWheelHelper.pixelInset.height * scalingFactor;
            scratchRect = GUITextureWheelHelper.pixelInset;
            scratchRect.height = wheelHelperScaledHeight;
            GUITextureWheelHelper.pixelInset = scratchRect;
        }

        // Brake and gas
        {
            var brakeScaledWidth = GUITextureButtonBrake.pixelInset.width * scalingFactor;
            scratchRect = GUITextureButtonBrake.pixelInset;
            scratchRect.width = brakeScaledWidth;
            GUITextureButtonBrake.pixelInset = scratchRect;

            var brakeScaledHeight = GUITextureButtonBrake.pixelInset.height * scalingFactor;
            scratchRect = GUITextureButtonBrake.pixelInset;
            scratchRect.height = brakeScaledHeight;
            GUITextureButtonBrake.pixelInset = scratchRect;

            var gasScaledWidth = GUITextureButtonGas.pixelInset.width * scalingFactor;
            scratchRect = GUITextureButtonGas.pixelInset;
            scratchRect.width = gasScaledWidth;
            GUITextureButtonGas.pixelInset = scratchRect;

            var gasScaledHeight = GUITextureButtonGas.pixelInset.height * scalingFactor;
            scratchRect = GUITextureButtonGas.pixelInset;
            scratchRect.height = gasScaledHeight;
            GUITextureButtonGas.pixelInset = scratchRect;
        }
    }

    /// <summary>
    /// Loads from a Resources folder by asset name; a missing asset gives null and that texture
    /// does not appear in OnGUI.
    /// </summary>
    public virtual void LoadTextures()
    {
        TextureTextGamePaused = (UnityEngine.Texture2D)UnityEngine.Resources.Load("GamePaused", typeof(UnityEngine.Texture2D));
        TextureButtonPause = (UnityEngine.Texture2D)UnityEngine.Resources.Load("ButtonPause", typeof(UnityEngine.Texture2D));
        TextureButtonBack = (UnityEngine.Texture2D)UnityEngine.Resources.Load("ButtonBack", typeof(UnityEngine.Texture2D));
        TextureWheel = (UnityEngine.Texture2D)UnityEngine.Resources.Load("Wheel512x512", typeof(UnityEngine.Texture2D));
    }

    /// <summary>
    /// Finds the scene objects by exact name; all four must exist with a GUITexture, because Awake
    /// and Update use these fields without null checks.
    /// </summary>
    public virtual void InitializeGUITextures()
    {
        GUITextureButtonBrake = (UnityEngine.GUITexture)UnityEngine.GameObject.Find("ButtonBrake").GetComponent(typeof(UnityEngine.GUITexture));
        GUITextureButtonGas = (UnityEngine.GUITexture)UnityEngine.GameObject.Find("ButtonGas").GetComponent(typeof(UnityEngine.GUITexture));
        GUITextureWheel = (UnityEngine.GUITexture)UnityEngine.GameObject.Find("GUITextureWheel").GetComponent(typeof(UnityEngine.GUITexture));
        GUITextureWheelHelper = (UnityEngine.GUITexture)UnityEngine.GameObject.Find("GUITextureWheelHelper").GetComponent(typeof(UnityEngine.GUITexture));
    }

}

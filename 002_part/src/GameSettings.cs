/*
 * Applies player settings to the scene. Each private method takes one value and writes it into
 * cameras, shader LOD limits, quality settings, audio, look and touch controls, saving, weather,
 * or static flags. The one-argument shape matches the SendMessage calls that preference components
 * such as FloatPreference make with their functionName. Awake records the first screen mode seen,
 * so the Native resolution option can return to it. The three colour setters share stored channel
 * values and rebuild the selector colour after each change.
 */
using UnityEngine;
using Boxit;

public class GameSettings : MonoBehaviour {
	
	public Camera[] FOV_Camera;
    public CameraEffect cameraEffect;

	public Shader earthShader;
	public Shader transparentShader;
    public Shader waterShader;
    public Shader selectorShader;
    public Shader skyShader;
	public Shader grassShader;

    public Shader modelWorldShader;
    public Shader modelWorldTransparentShader;

    public GameObject waterControl;
    public TextureScroll waterTextureScroll;

	public PlayerStateSave saving;
	public TouchControl control;
	public PlayerHealth health;

	public GameObject fpsCounter;
	public static bool enableDigParticles = true;
	public static bool backSoundsMute = false;
    public static bool enableSwordHitButton = false;

	public GameObject swordTools;

	public bool allowUnload;

	/// <summary>
	/// Static, so the first resolution recorded survives later instances and any changes made by
	/// ScreenResolution.
	/// </summary>
	private static int defWidth;
	private static int defHeight;
	private static bool defFullscreen;

	public WeatherController weather;
	public Thunder thunder;
   
	public MouseLook[] mouse;
	public MOGALook[] mogaLook;
	public ControllerLook[] controllerLook;
	public Camera guiCamera;

	public DayTimeManager dayTimeManager;

	public AntialiasingAsPostEffect antialiasPostEffect;
	public RepairVoxelTerrainRT pixelCorrection;


	public IntPreference hozChunkDistance;
	public IntPreference verChunkDistance;

	public UISlicedSprite colorIndicator;
	public Material selectorMaterial;
	
	public Inventory settings;

   

    public static bool SplitTouchControls;

    void Awake()
    {
        if (defWidth == 0 && defHeight == 0)
        {
            defWidth = Screen.width;
            defHeight = Screen.height;
            defFullscreen = Screen.fullScreen;
        }

        // 0 means textures load at full resolution.
        QualitySettings.masterTextureLimit = 0;
    }

    void ControlType(bool active)
    {
        SplitTouchControls = active;
    }

   	void CameraFOV(int value)
	{
		foreach (Camera cam in FOV_Camera) 
        {
			cam.fieldOfView = value;
		}
	}

    /// <summary>
    /// Applies one LOD to the terrain, model-block and grass shaders; water, selector and sky have
    /// their own setters.
    /// </summary>
    void SetShadersLOD(int lod)
    {
        SetTerrainLOD(lod);
        SetModelBlocksLOD(lod);

        grassShader.maximumLOD = lod;
    }

    void SetTerrainLOD(int lod)
    {
        earthShader.maximumLOD = lod;
        transparentShader.maximumLOD = lod;
    }

    void SetModelBlocksLOD(int lod)
    {
        modelWorldShader.maximumLOD = lod;
        modelWorldTransparentShader.maximumLOD = lod;
    }

    void SetWaterLOD(int lod)
    {
        waterShader.maximumLOD = lod;

        if (waterControl != null)
        {
            // Water control objects are off only at LOD 1, and the scrolling water texture runs
            // only at LOD 3.
            waterControl.SetActive(lod != 1);
        }

        if (waterTextureScroll != null)
        {
            waterTextureScroll.enabled = lod == 3;
        }
    }


    void SetGrassLOD(int lod)
    {
        grassShader.maximumLOD = lod;
    }

    void SetWeather(float forecast)
    {
        weather.humidity = forecast;
    }

    void SetTimeOfDay(float time)
    {
        dayTimeManager.dayStart = time;
    }

    void SetVolume(float volume)
    {
        AudioListener.volume = volume;
    }

    void GUIScale(float size)
    {
        guiCamera.orthographicSize = size;
    }

    void SetFog(float v)
    {
        RenderSettings.fogDensity = v;
        // Fog is switched off for densities at or below 0.0001, not only at exactly zero.
        RenderSettings.fog = RenderSettings.fogDensity > 0.0001;
        if (dayTimeManager != null)
        {
            dayTimeManager.fogDensity = v;
        }
    }

    void AntiAliasing(int lod)
    {
        // LOD 0 to 3 map to 0, 2, 4 and 8 samples; any other value leaves the setting unchanged.
        if (lod == 0)
        {
            QualitySettings.antiAliasing = 0;
        }
        if (lod == 1)
        {
            QualitySettings.antiAliasing = 2;
        }
        if (lod == 2)
        {
            QualitySettings.antiAliasing = 4;
        }
        if (lod == 3)
        {
            QualitySettings.antiAliasing = 8;
        }
    }

    void Anisotropic(bool isActive)
    {
        if (isActive)
        {
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
        }
        else
        {
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
        }
    }

    /// <summary>
    /// The flag is stored for windows opened later and applied at once only if a window is already
    /// open.
    /// </summary>
    void WindowBlur(bool isActive)
    {
        settings.allowWindowBlur = isActive;
        if (settings.isWindowOpen())
        {
            settings.ToggleWindowBlur(isActive);
        }
    }

    void SetSelectorLOD(int lod)
    {
        selectorShader.maximumLOD = lod;
    }

    void SetSkyboxLOD(int lod)
    {
        skyShader.maximumLOD = lod;
    }

    void AutoSaveFrequensy(float seconds)
    {
        saving.saveEvery = seconds;
    }

    void UnloadAssets(bool isActive)
    {
        allowUnload = isActive;
    }

    void FPSCounterActive(bool isActive)
    {
        fpsCounter.SetActiveRecursively(isActive);
    }

    void DigParticles(bool isActive)
    {
        enableDigParticles = isActive;
    }

    void Vibrate(bool isActive)
    {
        health.vibrateWhenHit = isActive;
    }

    void AutoSaveActive(bool isActive)
    {
        saving.autoSave = isActive;
    }

    /// <summary>
    /// Tool tilt goes to touch control and to the mouse, touch and MOGA look components; controller
    /// look is not included.
    /// </summary>
    void HandToolsTilt(bool isActive)
    {
        control.enableToolsEffect = isActive;
        foreach (MouseLook look in mouse)
        {
            look.toolsEffect = isActive;
        }
        foreach (TouchLook look in touchLook)
        {
            look.toolsEffect = isActive;
        }
        foreach (MOGALook look in mogaLook)
        {
            look.toolsEffect = isActive;
        }
    }

    void NoOp(int v)
    {

    }

    public UnityEngine.GameObject moveJoy;
    public UnityEngine.GameObject moveCross;

    void DinamicJoy(bool isActive)
    {


        // Enables the colliders and makes each joystick recentre on press, or reverses both.
        foreach (BoxCollider collider in colliders)
        {
            collider.enabled = isActive;
        }

        foreach (UIJoystick joystick in joysticks)
        {
            joystick.centerOnPress = isActive;
        }
    }

    public void MoveControls(string type) {

        // Only "Joy" and "Cross" are recognised; any other string changes nothing.
        if (type == "Joy")
        {
            touchControl.joyMove = true;
            moveJoy.SetActiveRecursively(true);
            moveCross.SetActiveRecursively(false);
        }
        else if (type == "Cross")
        {
            touchControl.joyMove = false;
            moveJoy.SetActiveRecursively(false);
            moveCross.SetActiveRecursively(true);
        }
    }


    void DragSensivity(float mStepValue)
    {
        // Sensitivity is applied equally on both axes.
        var v = new Vector2(mStepValue, mStepValue);
        foreach (TouchLook look in touchLook)
        {
            look.smoother.MouseSensitivity = v;
        }
       
    }

    void MOGASensivity(float mStepValue)
    {
        var v = new Vector2(mStepValue, mStepValue);
        foreach (MOGALook look in mogaLook)
        {
            look.smoother.MouseSensitivity = v;
        }
    }

    void DragSmoothing(float mStepValue)
    {
        foreach (TouchLook look in touchLook)
        {
            look.smoother.timeAverage = mStepValue;
        }
    }

    void MOGASmoothing(float mStepValue)
    {
        foreach (MOGALook look in mogaLook)
        {
            look.smoother.timeAverage = mStepValue;
        }
    }

    void InvertY(bool invert)
    {
        // Inversion is a sign on yfactor, set on all four look types.
        var factor = invert ? -1 : 1;
        foreach (MouseLook look in mouse)
        {
            look.yfactor = factor;
        }
        foreach (TouchLook look in touchLook)
        {
            look.yfactor = factor;
        }
        foreach (MOGALook look in mogaLook)
        {
            look.yfactor = factor;
        }
        foreach (ControllerLook look in controllerLook)
        {
            look.yfactor = factor;
        }
    }

    void MouseSmoothing(float mStepValue)
    {
        foreach (MouseLook look in mouse)
        {
            look.smoother.timeAverage = mStepValue;
        }
    }

    void TiltSensivity(float mStepValue)
    {
        touchControl.tilt.sensitivity = mStepValue;
    }

    void TiltSpeed(float mStepValue)
    {
        touchControl.tilt.tiltTurnSpeed = mStepValue;
    }

    void JoyRotSpeed(float mStepValue)
    {
        touchControl.joystickRotation.joySensivity = mStepValue;
    }

    void AutoJump(bool isActive)
    {
        motor.jumping.autojump = isActive;
    }

    void SwordHitButton(bool isActive)
    {
        // The static flag records the choice; only tools active now are toggled, and each of them
        // must carry SwordAttack.
        enableSwordHitButton = isActive;
        foreach (Transform child in swordTools.transform)
        {
            if (child.gameObject.activeInHierarchy)
            {
                child.GetComponent<SwordAttack>().ToggleSwordButton(isActive);
            }
        }
    }

    public TouchControl touchControl;
    public CharacterMotor motor;

    public TouchLook[] touchLook;
    public BoxCollider[] colliders;
    public UIJoystick[] joysticks;

    void Mute(bool isActive)
    {
        // Inverted: passing true unmutes.
        NGUITools.mute = !isActive;
    }

    void BackSounds(bool isActive)
    {
        // Same inversion: true lets background sounds play.
        backSoundsMute = !isActive;
    }

    void Weather(bool isActive)
    {
        if (weather != null)
        {
            weather.enabled = isActive;
        }
    }

    void WeatherLOD(int lod)
    {
    }

    void Antialias(bool isActive)
    {
        antialiasPostEffect.enabled = isActive;
    }

    void PixelCorrection(bool isActive)
    {
        pixelCorrection.enabled = isActive;
    }

    void EnableBob(bool isActive)
    {
        cameraEffect.enabled = isActive;
        // The camera is put back at (0, 0.8, 0) whichever way the flag goes.
        cameraEffect.transform.localPosition = new Vector3(0, 0.8f, 0);
    }

    public HiResScreenShots hiResScreenShots;

    void CameraResolution(string resolution)
    {
        // Only the width is used: "1920x1080" sets resWidth to 1920. int.Parse throws on text that
        // is not a number.
        var parts = resolution.Split(new char[] { 'x' });
        int res = int.Parse(parts[0]);
        hiResScreenShots.resWidth = res;
    }

    void ScreenResolution(string resolution)
    {
        if (resolution == "Native")
        {
            // Native restores the mode recorded in Awake, including its fullscreen flag, and skips
            // the call when the size already matches.
            if (defWidth != Screen.width || defHeight != Screen.height)
            {
                Screen.SetResolution(defWidth, defHeight, defFullscreen);
            }
        }
        else
        {
            // Other values must be "WIDTHxHEIGHT", as in "1280x720", and always switch to
            // fullscreen.
            var parts = resolution.Split(new char[] { 'x' });
            int width = int.Parse(parts[0]);
            int height = int.Parse(parts[1]);

            Screen.SetResolution(width, height, true);
        }
    }

    void Default(bool isActive) { }

    void EnableCreatures(bool isActive)
    {
        enableCreatures = isActive;
    }

    public static bool enableCreatures = true;

    public int currentLOD;

    #region Color Chooser

    int redColor;
    int greenColor;
    int blueColor;

    void RedColor(int color)
    {
        redColor = color;
        SetSelectorColor();
    }

    void GreenColor(int color)
    {
        greenColor = color;
        SetSelectorColor();
    }

    void BlueColor(int color)
    {
        blueColor = color;
        SetSelectorColor();
    }

    void SetSelectorColor()
    {
        // Channels start at 0 and are cast to byte, so values above 255 wrap (300 becomes 44).
        // Alpha is always opaque. The colour goes to the indicator sprite and to the material's
        // _OutlineColor.
        var col = new Color32((byte)redColor, (byte)greenColor, (byte)blueColor, (byte)255);
        if (colorIndicator != null)
        {
            colorIndicator.color = col;
        }

        if (selectorMaterial != null)
        {
            selectorMaterial.SetColor("_OutlineColor", col);
        }
    }

    #endregion

 }

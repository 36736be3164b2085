/*
 * Keeps one SystemSetting alive across scenes: Awake destroys any later duplicate object and, when
 * makePersistent is set, marks the kept one DontDestroyOnLoad. Start sets a physics material's
 * friction, strengthens gravity, sets a full-screen resolution from the desktop size and keeps the
 * app running in the background, and each loaded scene's name is saved to a static field.
 */
using UnityEngine;
using System.Security;

/// <summary>
/// システムの設定
/// </summary>
public class SystemSetting : MonoBehaviour
{
    // システム用名称ロードレベル名
    public static string loadedLevelName;

    public static SystemSetting Instance { get; private set; }

    public bool makePersistent = true;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            Instance = this;
        }
        
        if (makePersistent)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

    }

    // Use this for initialization
    void Start()
    {
        PhysicMaterial material = Resources.Load("PhysicMaterials/floor_org") as PhysicMaterial;
        material.staticFriction = 0.6f;
        material.dynamicFriction = 0.6f;
        Physics.gravity = new Vector3(0, -15.0f, 0);
        
        Standalone_ScreenResolution.GetDesktopRect();
        Screen.SetResolution(Standalone_ScreenResolution.GetWidth(), Standalone_ScreenResolution.GetHeight(), true);
        Application.runInBackground = true;
    }

    // ロードレベル名の保存
    void OnLevelWasLoaded(int level) {
        loadedLevelName = Application.loadedLevelName;
    }
}

// Stands in for the game's start scene "MainScene", which is not written: builds only the objects Launch and ResLoadingManager look up.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds what the game's start scene holds, only what Launch and ResLoadingManager look up: the
/// Canvas, the Launch object with its Panel and word table, and the ResLoadingManager with its
/// images, texts, cancel button and sound source. Registered as the start scene, since Launch's
/// return reloads it.
/// </summary>
public static class StartScene
{
    public const string Name = "MainScene";

    /// <summary>Launch's word table (the SZ words); a blank one when unset.</summary>
    public static TextAsset WordTable;

    public static void Register()
    {
        StandIn.Scenes[Name] = Build;
    }

    public static void Build()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.tag = "Canvas";
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasScaler>();

        // The components get their fields before Awake runs, as in a scene: built dormant, then
        // copied into the scene.
        GameObject launchObj = StandIn.Prefab("Launch");
        Launch launch = launchObj.AddComponent<Launch>();
        launch.Panel = Child(launchObj, "Panel");
        launch.textAsset = WordTable != null ? WordTable : new TextAsset("");
        launch.textAsset.name = "words";

        GameObject loadingObj = StandIn.Prefab("ResLoadingManager");
        ResLoadingManager loading = loadingObj.AddComponent<ResLoadingManager>();
        loading.noNetSource = loadingObj.AddComponent<AudioSource>();
        loading.panel = Child(loadingObj, "Panel").AddComponent<Image>();
        loading.panel.gameObject.SetActive(false);
        loading.loading = Child(loading.panel.gameObject, "Loading");
        loading.progressObj = Child(loading.panel.gameObject, "Progress");
        loading.progressImg = Child(loading.progressObj, "ProgressImg").AddComponent<Image>();
        loading.promptText = Child(loading.progressObj, "PromptText").AddComponent<Text>();
        loading.cancelBtn = Child(loading.progressObj, "CancelBtn").AddComponent<Button>();
        loading.cancelBtn.gameObject.SetActive(false);
        loading.lImg = Child(loadingObj, "LImg").AddComponent<Image>();
        loading.rImg = Child(loadingObj, "RImg").AddComponent<Image>();

        Object.Instantiate(launchObj).name = "Launch";
        Object.Instantiate(loadingObj).name = "ResLoadingManager";
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }
}

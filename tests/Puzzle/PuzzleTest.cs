using System;
using MathStartNum;
using Talmenix;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UtilityTools;
using UtilityTools.Project.Base;

// Base of the MathStartNum tests: the scenes hold what the Player places in them, and the models start from an empty
// save the way a new app process starts (no last level yet).
public abstract class PuzzleTest : GameTest
{
    protected PuzzleTest()
    {
        Player.SceneBuilding += Scenes.Place;
        BundleSetup.StartManager();   // the shipped bundles hold the game's sounds
        Restart();
    }

    public override void Dispose()
    {
        base.Dispose();
        Player.SceneBuilding -= Scenes.Place;
    }

    protected static PuzzleModel Model => LazyNoMonoSingleton<PuzzleModel>.Ins;

    // What a new process has: no last level yet, and what DataSaveManager's static constructor does, the save file (in
    // this test's data folder) read into the models.
    protected static void Restart()
    {
        Model.LastPuzzleSubLevel = null;
        FreshSave();
    }

    // The game started, then the puzzle scene entered with the last level.
    protected static PuzzlePictureManager StartPuzzle()
    {
        Boot();
        SceneManager.LoadScene(nameof(SceneName.StartScene));
        Player.Step(2);
        return MonoSingleton<PuzzlePictureManager>.Ins;
    }

    // The finger on a UI object, seen through its canvas' camera.
    protected static Vector2 ScreenPoint(Component ui) =>
        RectTransformUtility.WorldToScreenPoint(ui.GetComponentInParent<Canvas>().worldCamera, ui.transform.position);

    protected static GameObject Tap(Component ui) => UIInput.Tap(ScreenPoint(ui));

    protected static string PuzzlePicture => MonoSingleton<PuzzlePictureManager>.Ins.TargetObj.GetComponent<Renderer>().material.mainTexture.name;

    protected static GameObject StarPanel => UnityEngine.Object.FindObjectOfType<PuzzleEndShow>().transform.Find("Stars").gameObject;
}

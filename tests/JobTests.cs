using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests() : GameTest("MainMenu")
{
    [Fact]
    public void StartLoadsTheLevelAndExitQuits()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Run("click Exit");
        Assert.True(quit);
        Run("click Start");
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EmptyLevelNameDoesNothing()
    {
        new GameObject("Menu", typeof(MainMenu)).GetComponent<MainMenu>().StartGame();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SlidersSetTheMixerInDecibelsFromTheStart()
    {
        Scenes.Mixer.SetFloat("GeneralSound", -20);
        SceneManager.LoadScene("MainMenu");
        Run("frames 1");
        Scenes.Mixer.GetFloat("GeneralSound", out var start);
        Run("slider General 0.5", "slider UI 0");
        Scenes.Mixer.GetFloat("GeneralSound", out var half);
        Scenes.Mixer.GetFloat("UISound", out var off);
        Assert.Equal(0, start, 3);
        Assert.Equal(-6.02, half, 2);
        Assert.Equal(-80, off, 3);
    }
}

public class LevelTests : GameTest
{
    protected static string TaskText => Find<TMP_Text>("TaskText").text;

    [Fact]
    public void WalkRunCrouchAndJump()
    {
        Run("hold W 60");
        float walked = PlayerPosition.z;
        SceneManager.LoadScene("Level");
        Run("frames 1", "hold W,LeftShift 60");
        Assert.InRange(walked, 1.5f, 2.5f);
        Assert.True(PlayerPosition.z > walked * 1.5f);
        Run("press C", "frames 60");
        Assert.Equal(1, Scenes.Player.GetComponent<CapsuleCollider>().height, 1);
        Run("press Space", "frames 10");
        Assert.True(PlayerPosition.y > 0.8f);
        Run("frames 60");
        Assert.Equal(0.5f, PlayerPosition.y, 1);
    }

    [Fact]
    public void MouseTurnsCameraAndBodyWithPitchClamped()
    {
        Run("mouse 9 0 6", "frames 2");
        Assert.Equal(1, Scenes.CharacterCamera.forward.x, 2);
        Assert.Equal(1, Scenes.Player.transform.forward.x, 2);
        // The same mouse distance at 30 frames a second turns as far back.
        Time.captureDeltaTime = 1f / 30;
        Run("mouse -18 0 3", "frames 1");
        Time.captureDeltaTime = 0;
        Assert.Equal(1, Scenes.CharacterCamera.forward.z, 2);
        Run("mouse 0 -100 30");
        Assert.Equal(-MathF.Sin(80 * Mathf.Deg2Rad), Scenes.CharacterCamera.forward.y, 2);
    }

    [Fact]
    public void InspectShowsACopyToTurnAndZoom()
    {
        Assert.True(Shown("InspectHelp"));
        Run("press E");
        var live = Scenes.Brain.ActiveVirtualCamera;
        Assert.Equal("InspectionCamera", live.gameObject.name);
        Assert.Equal(60, Find<Camera>("Main Camera").fieldOfView);
        Assert.Equal("NoteCopy(Clone)", Scenes.Pivot.GetChild(0).gameObject.name);
        Assert.True(Shown("InspectionPanel"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Run("mouse 5 0 10 Mouse0");
        var turned = Scenes.Pivot.rotation;
        Assert.NotEqual(1, turned.w, 2);
        Run("scroll 1", "scroll 1", "scroll 1", "scroll 1", "scroll 1");
        Assert.Equal(50, live.Lens.FieldOfView);
        Run("press Escape");
        Assert.Equal("CharacterCamera", Scenes.Brain.ActiveVirtualCamera.gameObject.name);
        Assert.Equal(0, Scenes.Pivot.childCount);
        Assert.False(Shown("InspectionPanel"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Run("press E");
        Time.captureDeltaTime = 1f / 30;
        Run("mouse 10 0 5 Mouse0");
        Time.captureDeltaTime = 0;
        Assert.Equal(turned.y, Scenes.Pivot.rotation.y, 3);
    }

    [Fact]
    public void PhotoOfTheNoteIsSavedWithItsPromptAndDoesTheTask()
    {
        Run("press Mouse0");
        var photo = Assert.Single(Camera.Photos);
        Assert.True(File.Exists(photo.filePath));
        Assert.Equal(("Записка с адресом склада", true), (photo.EvidenceText, photo.IsEvidence));
        Assert.True(Scenes.Flash.intensity > 10);
        Run("frames 30");
        Assert.Contains("Сфотографируйте след", TaskText);
        Run("mouse 18 0 6", "press Mouse0");
        Assert.Equal(("???", false), (Camera.Photos[1].EvidenceText, Camera.Photos[1].IsEvidence));
    }

    [Fact]
    public void PhotosFlyOntoTheHudDevelopAndLeave()
    {
        Run("press Mouse0", "press Mouse0", "press Mouse0", "press Mouse0", "frames 30");
        var hud = GameObject.Find("PhotoHUD").transform;
        Assert.Equal(3, hud.childCount);
        Assert.Equal("Записка с адресом склада", hud.GetChild(0).GetChild(1).GetComponent<TMP_Text>().text);
        Assert.True(hud.GetChild(2).GetChild(0).GetComponent<Image>().material.GetFloat("_Step") > 0);
        Assert.Equal(4, Count("[audio] shutter from UIAudio"));
        Assert.Equal(4, Count("[animator] CameraModel TakePicture"));
        Run("frames 480");
        Assert.Equal(0, hud.childCount);
    }

    [Fact]
    public void InventoryShowsDragsAndDeletesPhotos()
    {
        Run("press Mouse0", "press Mouse0", "press Tab");
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        var cards = GameObject.Find("Cards").transform;
        Assert.Equal(2, cards.childCount);
        Run("drag PhotoSlot(Clone) 0 0 100 50");
        Assert.Equal(new Vector2(100, 50), ((RectTransform)cards.GetChild(1)).anchoredPosition);
        var deleted = Camera.Photos[0].filePath;
        var preview = Camera.Photos[0].GetPreview();
        Run("click Delete", "frames 20");
        Assert.True(preview == null);
        Assert.Equal(1, cards.childCount);
        Assert.NotEqual(deleted, Assert.Single(Camera.Photos).filePath);
        Assert.False(File.Exists(deleted));
        Run("press Tab");
        Assert.False(Shown("InventoryPanel"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void TasksAreDoneInOrderThenAllAreDone()
    {
        Run("mouse -9 0 6", "press Mouse0", "frames 30");
        Assert.Contains("Сфотографируйте записку", TaskText);
        Run("mouse 9 0 6", "press Mouse0", "frames 30");
        Assert.Contains("Сфотографируйте след", TaskText);
        Assert.Equal(1, Count("[audio] task_done from UIAudio"));
        Run("mouse -9 0 6", "press Mouse0", "frames 30");
        Assert.Equal("Все задания выполнены!", TaskText);
        Assert.True(Find<TaskManager>("Tasks").IsCompleted.Value);
    }

    [Fact]
    public void TutorialPagesWithinBoundsAndCloses()
    {
        Run("click Help", "click Previous", "frames 30");
        Assert.True(Shown("Page1"));
        Run("click Next", "frames 30");
        Assert.Equal((false, true), (Shown("Page1"), Shown("Page2")));
        Run("click Next", "frames 30", "click Next", "frames 30");
        Assert.True(Shown("Page3"));
        Run("click Close");
        Assert.False(Shown("Tutorial"));
        Run("click Help", "click Next", "frames 30");
        Assert.True(Shown("Page2"));
        Run("click Close", "hold W 30");
        Assert.True(PlayerPosition.z > 0.5f);
    }

    [Fact]
    public void RadioInReachPlaysATrack()
    {
        Assert.False(Shown("InteractHelp"));
        Run("mouse 9 0 6", "frames 1");
        Assert.True(Shown("InteractHelp"));
        Run("press F");
        Assert.Matches(@"\[audio\] (jazz|blues) from Radio", Output.ToString());
    }

    [Fact]
    public void FootstepsBoxHitAndWindowSoundsPlay()
    {
        Run("frames 60");
        Assert.Equal(0, Count("[audio] step"));
        Assert.Contains("[audio] box_hit from PooledAudioSource vol 0.73", Output.ToString());
        Run("hold W 120");
        int walking = Count("[audio] step from Player");
        Run("hold W,LeftShift 120");
        Assert.Equal(2, walking);
        Assert.Equal(4, Count("[audio] step from Player") - walking);
        Run("frames 6000");
        Assert.Equal(1, Count("[audio] box_hit"));
        Assert.Contains("[audio] window_creak from PooledAudioSource", Output.ToString());
    }

    [Fact]
    public void HintIconShakesWhileShown()
    {
        var hint = GameObject.Find("InspectHelp").transform;
        Assert.Contains(Enumerable.Range(0, 10), _ =>
        {
            Run("frames 1");
            return hint.localRotation.w < 0.9999f;
        });
        Run("mouse 9 0 6", "frames 1");
        var hidden = hint.localRotation;
        Run("frames 10");
        Assert.Equal(hidden, hint.localRotation);
    }
}

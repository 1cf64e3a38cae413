using System.Reflection;
using CoreUi;
using Levels;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class UiTests : GameTest
{
    [Fact]
    public void Job18_Popups_AskShowTheCanvasCallTheAnswerAndHide()
    {
        var canvasObject = new GameObject("PopupCanvas");
        canvasObject.SetActive(false);
        Canvas canvas = canvasObject.AddComponent<Canvas>();
        canvasObject.AddComponent<CanvasScaler>();
        QuestionPopUp popup = CityLevel.Add<QuestionPopUp>(canvasObject.transform, "Question");
        popup.QuestionText = CityLevel.Add<Text>(popup.transform, "Text");
        popup.buttonYes = new GameObject("Yes");
        popup.buttonNo = new GameObject("No");
        UiAnimation other = CityLevel.Add<UiAnimation>(canvasObject.transform, "Other");
        canvasObject.AddComponent<PopupCanvasController>();
        canvasObject.SetActive(true);
        Steps(1);
        Assert.False(canvas.enabled || popup.gameObject.activeSelf);

        int yes = 0, no = 0;
        QuestionPopUp.Instance.Show("Leave the level?", () => yes++);
        Assert.True(canvas.enabled && canvasObject.GetComponent<CanvasScaler>().enabled);
        Assert.False(popup.buttonNo.activeSelf);
        Assert.Equal(("Leave the level?", TextAnchor.MiddleCenter), (popup.QuestionText.text, popup.QuestionText.alignment));
        Steps(20);
        Assert.Equal(1, popup.GetComponent<CanvasGroup>().alpha);
        popup.YesClicked();
        Steps(20);
        Assert.Equal((1, 0), (yes, no));
        Assert.False(canvas.enabled || popup.gameObject.activeSelf);

        QuestionPopUp.Instance.Show("Sure?", () => yes++, () => no++, TextAnchor.UpperLeft);
        Assert.True(popup.buttonNo.activeSelf);
        popup.NoClicked();
        Steps(20);
        Assert.Equal((1, 1), (yes, no));
        Assert.False(canvas.enabled);

        // the canvas is on exactly while a popup is on screen: shown twice, hidden while hidden, shown while fading out
        popup.Show();
        popup.Show();
        popup.Hide();
        Steps(20);
        Assert.False(canvas.enabled);
        other.Show();
        popup.Hide();
        Steps(20);
        Assert.True(canvas.enabled);
        other.Hide();
        Steps(5);
        other.Show();
        Steps(20);
        other.Hide();
        Steps(20);
        Assert.False(canvas.enabled);
    }

    [Fact]
    public void Job19_NextLevel_ExitsTheLevelAndLoadsTheNextSceneThenTheHomePageAfterTheLast()
    {
        SceneManager.BuildScenes.Clear();
        SceneManager.BuildScenes.AddRange(new[] { "City1", "City2" });
        var settings = new[] { ScriptableObject.CreateInstance<LevelSettings>(), ScriptableObject.CreateInstance<LevelSettings>() };
        settings[0].SceneName = "City1";
        settings[1].SceneName = "City2";
        foreach (string scene in SceneManager.BuildScenes)
        {
            SceneManager.LoadScene(scene);
            CityLevel city = CityLevel.Build();
            var button = CityLevel.Add<LoadNextLevelButton>(city.Root.transform, "Next");
            button._levelBase = city.Level;
            button.levelsSettings = settings;
            Steps(1);
            button.LoadLevel();
            Assert.True(city.Root == null);
            ScoreCounter.instance.RegisterTap(TapType.Perfect, 0);
            Assert.Equal(0, city.Clock.scoreBackground.fillAmount);
        }
        Assert.Equal(("HomePage", -1), (SceneManager.GetActiveScene().name, SceneManager.GetActiveScene().buildIndex));
        SceneManager.LoadScene("City1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Job21_SmallTools_TimerTextsGlyphRequestsAndObjectSize()
    {
        CityLevel city = CityLevel.Build();
        var timer = CityLevel.Add<Timer>(city.Root.transform, "Timer");
        timer.time = CityLevel.Add<Text>(timer.transform, "Time");
        timer.time2 = CityLevel.Add<Text>(timer.transform, "Time2");
        PlayUntil(1);
        Assert.Equal("GameT: " + Now, timer.time.text);
        Assert.StartsWith("AndroT: 0.9", timer.time2.text);

        var cacheObject = new GameObject("TextCache");
        cacheObject.SetActive(false);
        var cache = cacheObject.AddComponent<UITextCache>();
        cache.theFont = new Font();
        cacheObject.SetActive(true);
        Assert.True(cache.theFont.HasCharacter('a') && !cache.theFont.HasCharacter('b'));
        Steps(100);
        Assert.True(cache.theFont.HasCharacter('?') && cache.theFont.HasCharacter(' '));

        var sized = CityLevel.Add<CheckObjectSize>(null, "Box");
        sized.gameObject.AddComponent<MeshRenderer>();
        sized.transform.localScale = new Vector3(2, 3, 4);
        sized.transform.rotation = Quaternion.Euler(0, 90, 0);
        sized.CheckSize();
        var size = (Vector3)typeof(CheckObjectSize).GetField("size", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sized);
        Assert.Equal(new Vector3(4, 3, 2), size);
    }
}

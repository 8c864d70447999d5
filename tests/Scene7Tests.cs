using System.Collections.Generic;
using System.IO;
using Scene_7;
using UnityEngine;
using Xunit;

public class Scene7Tests
{
    // DanceEvents.json: the first button 1 move at 4 s, button 2 at 6.5 s, the long move full_1 at 19 s; 17 button
    // moves in all (one is 6 %).
    Scene_7_Controller c;
    Scene_7_ARScreen ar;
    Scene_7_Timeline line;
    AudioSource music;
    Animation masha;

    void Build()
    {
        c = Page.Root<Scene_7_Controller>();
        c.m_ARScreen = Page.Screen(c, typeof(Scene_7_ARScreen));
        c.m_HelpScreen = Page.Screen(c, typeof(Scene_7_HelpScreen));
        ar = c.ARScreenController;
        GameObject game = MainScene.Child(c.gameObject, "Timeline");
        c.m_Timeline = line = game.AddComponent<Scene_7_Timeline>();
        GameObject m = Page.Animated(game, "Masha", "idle", "base_dance", "full_1", "full_2", "full_3",
            "move_1", "move_2", "move_3", "move_4", "move_5", "move_6", "move_7", "move_8");
        masha = m.animation;
        masha["base_dance"].wrapMode = WrapMode.Loop;
        line.m_MashaAnim = m.AddComponent<Scene_7_MashaAnim>();
        line.m_MusicAudioSource = music = Page.Add<AudioSource>(game, "Music");
        music.clip = new AudioClip("Music", 80f);
        Page.Wire(line);
        string dir = System.AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Assembly-CSharp.csproj")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        string text = File.ReadAllText(Path.Combine(dir, "Scene_7", "DanceEvents.json"));
        line.m_EventsAsset = new TextAsset("DanceEvents", text);
        line.m_Indicator1 = Lights(game);
        line.m_Indicator2 = Lights(game);
        c.gameObject.SetActive(true);
        c.OnStart();
        Frame.Seconds(0.4f);
    }

    static Scene_7_Timeline.LightGlow[] Lights(GameObject parent)
    {
        Scene_7_Timeline.LightGlow[] lights = new Scene_7_Timeline.LightGlow[3];
        for (int i = 0; i < 3; i++)
        {
            lights[i] = new Scene_7_Timeline.LightGlow();
            lights[i].m_Renderer1 = Page.Add<Renderer>(parent, "Glow");
            lights[i].m_Renderer2 = Page.Add<Renderer>(parent, "Glow");
            lights[i].m_Renderer3 = Page.Add<Renderer>(parent, "Glow");
            lights[i].m_Color1 = lights[i].m_Color2 = lights[i].m_Color3 = Color.white;
        }
        return lights;
    }

    Color Glow(int i)
    {
        Scene_7_Timeline.LightGlow[] lights = i < 3 ? line.m_Indicator1 : line.m_Indicator2;
        return lights[i % 3].m_Renderer1.material.GetColor("_TintColor");
    }

    void Dance()
    {
        c.OnImageMarkerFound(Page.Marker);
        c.OnShortTap(Vector2.zero);
    }

    void Until(float time)
    {
        for (int i = 0; i < 3000 && music.time < time; i++)
        {
            Frame.Run(1);
        }
    }

    static void Click(string button)
    {
        GUIManager.instance.OnButtonClick(button);
    }

    [Fact]
    public void MarkerFound_ShowsTimeline_InvitesToDance_RunsTheLights()
    {
        Host.Reset();
        Build();
        Frame.Seconds(1f);
        Assert.False(masha.renderer.enabled);
        Assert.Equal(new Color(), Glow(0));
        c.OnImageMarkerFound(Page.Marker);
        Assert.True(masha.renderer.enabled && ar.m_GameGroupParents[0].activeSelf);
        HashSet<int> lit = new HashSet<int>();
        for (int f = 0; f < 60; f++)
        {
            Frame.Run(1);
            for (int i = 0; i < 6; i++)
            {
                if (Glow(i).r > 0f)
                {
                    lit.Add(i);
                }
            }
        }
        Assert.Equal("Давай потанцуем!", ar.m_StatusLabel.text);
        Assert.True(lit.Count >= 3);
    }

    [Fact]
    public void Tap_MusicFromZero_BaseDance_ScoreZero_ButtonsPulseInTheirWindows()
    {
        Host.Reset();
        Build();
        c.OnImageMarkerFound(Page.Marker);
        music.time = 30f;
        c.OnShortTap(Vector2.zero);
        Assert.True(music.isPlaying && masha.IsPlaying("base_dance"));
        Assert.Equal(0f, music.time);
        Assert.Equal("base_dance", line.m_MashaAnim.state);
        Assert.Equal("0 %", ar.m_ScoreLabel.text);
        Until(4f);
        Assert.Equal(1.5f, ar.m_Button1.transform.localScale.x, 3);
        Assert.Equal(1f, ar.m_Button2.transform.localScale.x, 3);
        Assert.True(Color.red == Glow(0));
        Until(6.5f);
        Assert.Equal(1.5f, ar.m_Button2.transform.localScale.x, 3);
        Assert.Equal(1f, ar.m_Button1.transform.localScale.x, 3);
    }

    [Fact]
    public void RightPressInWindowScoresOnce_WrongPressSoundsAndFlashes_ThreeTakeAPoint()
    {
        Host.Reset();
        Build();
        Dance();
        Until(4f);
        Click("button1");
        Assert.Equal("6 %", ar.m_ScoreLabel.text);
        Assert.True(line.m_RightAudioSource.isPlaying);
        Assert.StartsWith("move_", line.m_MashaAnim.state);
        Click("button1");
        Assert.True(line.m_WrongAudioSource.isPlaying);
        Frame.Run(2);
        Assert.True(ar.m_BadBorderSprite.alpha > 0f);
        Assert.Equal("6 %", ar.m_ScoreLabel.text);
        Click("button2");
        Click("button2");
        Assert.Equal("0 %", ar.m_ScoreLabel.text);
    }

    // A player who presses each button as it pulses: the status follows the ratio; the song's end stops the dance.
    [Fact]
    public void PressingEveryPulse_StatusFollowsTheRatio_SongEndStopsTheDance()
    {
        Host.Reset();
        Build();
        c.OnImageMarkerFound(Page.Marker);
        Frame.Seconds(5f);
        List<string> texts = new List<string> { ar.m_StatusLabel.text };
        c.OnShortTap(Vector2.zero);
        bool[] armed = { true, true };
        GameObject[] buttons = { ar.m_Button1, ar.m_Button2 };
        for (int f = 0; f < 2500 && music.isPlaying; f++)
        {
            Frame.Run(1);
            for (int b = 0; b < 2; b++)
            {
                float scale = buttons[b].transform.localScale.x;
                if (scale > 1.4f && armed[b])
                {
                    Click("button" + (b + 1));
                }
                armed[b] = scale < 1.1f || (armed[b] && scale <= 1.4f);
            }
            if (texts[texts.Count - 1] != ar.m_StatusLabel.text)
            {
                texts.Add(ar.m_StatusLabel.text);
            }
        }
        Assert.Equal(new string[] { "Давай потанцуем!", "Нажимай верные кнопки", "Ты можешь лучше", "Это здорово!" }, texts);
        Assert.Equal("100 %", ar.m_ScoreLabel.text);
        Frame.Run(1);
        Assert.Equal("idle", line.m_MashaAnim.state);
        Assert.Equal(128f, ar.m_PlayPosition.transform.localPosition.x, 3);
        Frame.NoExceptions();
    }

    [Fact]
    public void TapWhileDancing_EndsItOnlyInTheLastSeconds()
    {
        Host.Reset();
        Build();
        Dance();
        Frame.Seconds(1f);
        c.OnShortTap(Vector2.zero);
        Assert.True(music.isPlaying);
        music.time = 75f;
        c.OnShortTap(Vector2.zero);
        Assert.False(music.isPlaying);
        Assert.Equal("idle", line.m_MashaAnim.state);
    }

    [Fact]
    public void LongMoveEvent_PlaysItsMoveAndSound_ThenBaseDanceAgain()
    {
        Host.Reset();
        Build();
        Dance();
        Until(19.1f);
        Assert.True(line.m_LongMoveAudioSource.isPlaying);
        Assert.Equal("full_1", line.m_MashaAnim.state);
        Assert.True(masha.IsPlaying("full_1"));
        Frame.Seconds(1.5f);
        Assert.Equal("base_dance", line.m_MashaAnim.state);
        Assert.False(masha.IsPlaying("full_1"));
        Assert.True(masha.IsPlaying("base_dance"));
    }

    // Lost, the hidden timeline skips its events: the dance waits for the marker, once even when help overlaps.
    [Fact]
    public void MarkerLostPausesTheDance_FoundResumesIt_NextButtonStillPulses()
    {
        Host.Reset();
        Build();
        Dance();
        Until(2f);
        float time = music.time;
        c.OnImageMarkerLost(Page.Marker);
        Frame.Seconds(5f);
        Assert.False(music.isPlaying);
        c.OnImageMarkerFound(Page.Marker);
        Assert.True(music.isPlaying);
        Assert.Equal(time, music.time);
        Frame.Seconds(0.5f);
        time = music.time;
        c.OnImageMarkerLost(Page.Marker);
        Click("help");
        c.OnImageMarkerFound(Page.Marker);
        Assert.False(music.isPlaying);
        Click("back");
        Assert.True(music.isPlaying && masha.IsPlaying("base_dance"));
        Assert.Equal(time, music.time);
        Until(4f);
        Assert.Equal(1.5f, ar.m_Button1.transform.localScale.x, 3);
        Frame.NoExceptions();
    }

    // Paused while the long move fades back, or while the dance shows: each resumes where it was.
    [Fact]
    public void PauseKeepsTheMoveFadingBack_AndTheShownDance()
    {
        Host.Reset();
        Build();
        Dance();
        Until(19.1f);
        for (int i = 0; i < 60 && masha["full_1"].time < 0.85f; i++)
        {
            Frame.Run(1);
        }
        Click("help");
        Frame.Seconds(1f);
        Assert.Equal("full_1", line.m_MashaAnim.state);
        Click("back");
        Frame.Seconds(1f);
        Assert.Equal("base_dance", line.m_MashaAnim.state);
        float time = music.time;
        line.PauseGame();
        Frame.Seconds(1f);
        line.ResumeGame();
        Assert.True(music.isPlaying);
        Assert.Equal(time, music.time);
    }

    [Fact]
    public void Help_PausesMusicAndMasha_BackResumesAtTheSameTime()
    {
        Host.Reset();
        Build();
        Dance();
        Frame.Seconds(5f);
        float time = music.time;
        float dance = masha["base_dance"].time;
        Click("help");
        Assert.False(music.isPlaying || masha.isPlaying || masha.renderer.enabled);
        Frame.Seconds(2f);
        Assert.Same(c.m_HelpScreen, Page.Current);
        Click("back");
        Assert.True(music.isPlaying && masha.renderer.enabled);
        Assert.Equal(time, music.time);
        Assert.Equal(dance, masha["base_dance"].time);
        Assert.True(masha.IsPlaying("base_dance"));
        Frame.Seconds(0.4f);
        Assert.Same(c.m_ARScreen, Page.Current);
        Page.Press("back");
        Assert.Same(AppController.instance.m_MainARScreen, Page.Current);
        Frame.NoExceptions();
    }
}

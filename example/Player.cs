// Plays the player's actions against the running game, one a line, and tells what the player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Player
{
    /// <summary>Carries out one action (seed, wait, down, up, move, tap, click, key) and returns the line of what shows.</summary>
    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "seed":
                UnityEngine.Random.InitState((int)Number(1));
                break;
            case "wait":
                EngineHost.Run(Number(1));
                break;
            case "down":
            case "up":
                Input.mouseHeld = words[0] == "down";
                EngineHost.Frame();
                break;
            case "move":
                Input.mousePosition.x += Number(1);
                EngineHost.Frame();
                break;
            case "tap":
                Input.mouseHeld = true;
                EngineHost.Frame();
                Input.mouseHeld = false;
                EngineHost.Frame();
                break;
            case "click":
                Click(words[1], words[2]);
                EngineHost.Frame();
                break;
            case "key":
                Input.keyPressed = Enum.Parse<KeyCode>(words[1]);
                EngineHost.Frame();
                break;
            default:
                throw new ArgumentException("unknown action: " + line);
        }
        return Status();
    }

    // A click where no such button shows does nothing, as on the device.
    static void Click(string objectName, string method)
    {
        GameObject go = GameObject.Find(objectName);
        UIButton button = go ? go.GetComponent<UIButton>() : null;
        if (button != null && button.method == method)
            button.target.GetType().GetMethod(method).Invoke(button.target, null);
        else
            Console.WriteLine("(no button " + objectName + " calling " + method + " shows)");
    }

    public static string Status()
    {
        var parts = new List<string> { Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "s", SceneManager.GetActiveScene().name };
        GameObject logicObject = GameObject.Find("GameLogic");
        if (logicObject)
        {
            GameLogic logic = logicObject.GetComponent<GameLogic>();
            parts.Add(TheGame.Instance.CurrentState + " level " + TheGame.Instance.CurrentLevel);
            Shown(parts, "score", logic.scoreText);
            GameObject head = logic.getSnakehead();
            if (head)
                parts.Add(string.Format(CultureInfo.InvariantCulture, "snake z {0:0.0} angle {1:0} {2}", head.transform.position.z,
                    head.transform.eulerAngles.z, head.transform.Find("ball").GetComponent<MeshRenderer>().materials[0].name));
            parts.Add(string.Format(CultureInfo.InvariantCulture, "camera z {0:0.0} | rings to z {1} | tunnel to z {2}",
                GameObject.Find("Main Camera").transform.position.z, Furthest("Spawner"), Furthest("Tunnel")));
            var panels = new List<string>();
            foreach (GameObject panel in new[] { logic.gameStartPanel, logic.gameOverPanel, logic.gameContinuePanel, logic.levelProgress,
                GameObject.Find("LikePanel"), GameObject.Find("RatePanel") })
                if (panel && panel.activeInHierarchy)
                    panels.Add(panel.name);
            parts.Add("panels [" + string.Join(", ", panels) + "]");
            if (logic.gameStartPanel.activeInHierarchy)
                parts.Add("decoration angle " + GameObject.Find("Decoration").transform.eulerAngles.z.ToString("0", CultureInfo.InvariantCulture));
            Shown(parts, "countdown", logic.timeCountDownText);
            Shown(parts, "game over score", logic.gameOverScoreText);
            Shown(parts, "best", logic.bestScoreText);
            Shown(parts, "progress", logic.levelProgressText);
            Shown(parts, "", logic.perfectText, "perfect");
            Shown(parts, "", logic.completeText, "complete");
        }
        else if (GameObject.Find("Slider"))
            parts.Add("loading " + GameObject.Find("Slider").GetComponent<UnityEngine.UI.Slider>().value);
        return string.Join(" | ", parts);
    }

    static string Furthest(string parent)
    {
        Transform t = GameObject.Find(parent).transform;
        float z = float.MinValue;
        for (int i = 0; i < t.childCount; i++)
            z = Math.Max(z, t.GetChild(i).position.z);
        return t.childCount == 0 ? "-" : z.ToString("0", CultureInfo.InvariantCulture);
    }

    static void Shown(List<string> parts, string label, TMP_Text text, string value = null)
    {
        if (text && text.gameObject.activeInHierarchy)
            parts.Add((label + " " + (value ?? text.text)).Trim());
    }
}

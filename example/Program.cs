// The start: plays the engine's part (scenes, resources, frames, input) and runs the game.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Resources are registered before any scene loads because BuildWelcome calls
    /// Resources.Load("PostProfile") while it builds.
    /// </summary>
    public static void Main(string[] args)
    {
        Scenes.RegisterResources();
        Scenes.Register();
        SceneManager.LoadScene("Welcome");
        Host.Frames(3);
        Console.WriteLine("Welcome: " + Text("UI/Header/Profile/Name") + ", level " + Text("UI/Header/Profile/LvlVal"));
        if (GameObject.Find("UI/EnterName").activeSelf)
        {
            // The first command-line argument becomes the player name; with no arguments the name
            // is "Driver".
            GameObject.Find("UI/EnterName/Bg/InputField").GetComponent<InputField>().text = args.Length > 0 ? args[0] : "Driver";
            Click("UI/EnterName/Bg/EnterName");
            Host.Frame();
            Console.WriteLine("Name entered: " + Text("UI/Header/Profile/Name"));
        }
        if (GameObject.Find("UI/Quality").activeSelf)
            Console.WriteLine("Quality: " + Text("UI/Quality/Bg/Text"));
        Click("UI/Buttons/Play");
        // In Unity, GameObject.Find returns null for an inactive or destroyed object, so the loop
        // runs one frame per pass until the load screen is gone.
        while (GameObject.Find("UI/LoadScreen"))
        {
            Console.WriteLine("Loading " + Text("UI/LoadScreen/Panel/Slider/Fill Area/Fill/Text"));
            Host.Frame();
        }
        Host.Frames(3);
        // "(Clone)" is the name of a copy of the Tutorial asset built in Scenes.RegisterResources.
        GameObject welcome = GameObject.Find("UI/Tutorial(Clone)/Start/Page1/Shadow/Welcome");
        if (welcome)
            Console.WriteLine("Tutorial: " + welcome.GetComponent<Text>().text);
        if (GameObject.Find("UI/StartEngine"))
        {
            Click("UI/StartEngine");
            Host.Seconds(5f);
        }
        Console.WriteLine("Fuel: " + Fill("UI/DashBoard/Fuel/Radial") + ", damage gauge: " + Fill("UI/DashBoard/TruckDamage/Radial"));
        Console.WriteLine("Current job: " + Text("UI/DashBoard/BottomBg/CurrentJob"));
        foreach (Exception e in Host.Exceptions)
            Console.WriteLine("Script error: " + e.Message);
        Host.Quit();
    }

    /// <summary>
    /// Gives "(none)" when nothing is found at the path. A found object is expected to carry a Text
    /// component.
    /// </summary>
    static string Text(string path)
    {
        GameObject go = GameObject.Find(path);
        return go ? go.GetComponent<Text>().text : "(none)";
    }

    static string Fill(string path)
    {
        GameObject go = GameObject.Find(path);
        // Prints two decimals, for example a fillAmount of 0.5 gives "0.50", using the current
        // culture's decimal separator.
        return go ? go.GetComponent<Image>().fillAmount.ToString("0.00") : "(none)";
    }

    static void Click(string path)
    {
        // Invokes the listeners directly, such as Wire's lambdas or WelcomeButtons.OnClick,
        // without any pointer event.
        GameObject.Find(path).GetComponent<Button>().onClick.Invoke();
    }
}

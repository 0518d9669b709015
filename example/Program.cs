using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OBROVIK.Example
{
    /// <summary>
    /// The start: registers the scenes and prefabs, loads the menu and runs one typed command a line
    /// until the input ends or the game quits.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Scenes.Register();
            SceneManager.LoadScene(0);

            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                Commands.Run(line, Console.Out);
            }
        }
    }
}

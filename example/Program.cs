using System;
using UnityEngine;

namespace BunkerPunks.Start
{
    /// <summary>The start: registers the content and the scenes, loads the first scene and runs the frame loop,
    /// printing what the game logs. Usage: dotnet run --project example [-- scene [seconds]]</summary>
    public static class Program
    {
        /// <summary>Registers the game's content and every scene the game loads by name.</summary>
        public static void Setup()
        {
            Content.Register();
            Host.RegisterScene(BunkerScene.Name, BunkerScene.Load);
            Host.RegisterScene(MetaScenes.Merchants, MetaScenes.LoadMerchants);
            Host.RegisterScene(MetaScenes.Store, MetaScenes.LoadStore);
            Host.RegisterScene(MetaScenes.City, MetaScenes.LoadCity);
            Host.RegisterScene(GameplayScene.Name, GameplayScene.Load);
            Host.RegisterScene(MenuScenes.Menu, MenuScenes.LoadMenu);
            Host.RegisterScene(MenuScenes.Station, MenuScenes.LoadStation);
        }

        public static int Main(string[] args)
        {
            Debug.echo = true;
            Setup();
            string scene = args.Length > 0 ? args[0] : MenuScenes.Menu;
            float seconds = args.Length > 1 ? float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture) : 3;
            Host.LoadScene(scene);
            for (float t = 0; t < seconds && !Application.isQuitting; t += 1f / 60) Host.Frame();
            Console.WriteLine("Ran " + Time.frameCount + " frames of \"" + Application.loadedLevelName + "\".");
            return 0;
        }
    }
}

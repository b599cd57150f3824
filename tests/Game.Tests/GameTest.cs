using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts the example's scene as the example does and plays the player's commands; the game's
    /// statics are set back to their first values between tests, and no script may throw.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        readonly TextWriter console = Console.Out;
        protected readonly StringWriter output = new StringWriter();

        /// <summary>
        /// Starts the game; saved, when given, writes what an earlier session stored.
        /// </summary>
        protected void Launch(bool firstLaunch = true, string language = "en_US.UTF-8", Action saved = null)
        {
            Console.SetOut(output);
            Environment.SetEnvironmentVariable("LANG", language);
            Host.Reset(firstLaunch);
            if (saved != null)
            {
                saved();
            }
            foreach (Type type in typeof(DataController).Assembly.GetTypes())
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsLiteral && !field.IsInitOnly && !type.IsGenericTypeDefinition)
                    {
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                    }
                }
                if (!type.IsGenericTypeDefinition && type.TypeInitializer != null)
                {
                    type.TypeInitializer.Invoke(null, null);
                }
            }
            Scene.Build();
            Host.Load();
        }

        protected void Play(params string[] commands)
        {
            foreach (string command in commands)
            {
                Commands.Run(command);
            }
        }

        protected static readonly string[] noCollider = { "click SettingBtn", "click NoColliderToggle", "click SettingCloseBtn" };

        /// <summary>
        /// A first launch that collects the bonus on the main menu, then plays the commands.
        /// </summary>
        protected void Menu(params string[] commands)
        {
            Launch();
            Play("wait 0.5", "touch 300 300", "release");
            Play(commands);
        }

        /// <summary>
        /// Menu, then picks the mode and starts a run.
        /// </summary>
        protected void StartRun(string modeBtn, params string[] before)
        {
            Menu(before);
            Play("click " + modeBtn, "click StartBtn");
        }

        protected int Count(string text)
        {
            return Regex.Matches(output.ToString(), Regex.Escape(text)).Count;
        }

        protected static PlayerCar Player
        {
            get { return PlayerManager.Instance.GetPlayer(); }
        }

        protected static int Coins
        {
            get { return PlayerPrefs.GetInt("CoinsNum"); }
        }

        protected static List<GameObject> Active(string tag)
        {
            return Host.Objects.Where(go => go.tag == tag && go.activeInHierarchy).ToList();
        }

        protected static T Find<T>(string name)
        {
            return Commands.Find(name).GetComponent<T>();
        }

        protected static string TextOf(string name)
        {
            return Find<Text>(name).text;
        }

        protected static bool Shows(string panel)
        {
            return Find<CanvasGroup>(panel).alpha > 0;
        }

        public void Dispose()
        {
            Console.SetOut(console);
            Assert.Equal(0, Host.Errors);
        }
    }
}

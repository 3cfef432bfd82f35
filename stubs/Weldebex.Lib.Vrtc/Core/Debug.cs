// Stand-in for the maker's engine Weldebex.Lib.Vrtc: the debug console, a text line that runs registered commands.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Weldebex.Lib.Vrtc.Utilities;

namespace Weldebex.Lib.Vrtc.Core.Debug
{
    public delegate void DebugCommandExecute(vxDebugCommandUI host, string command, List<string> arguments);

    public class vxDebugSystem
    {
        public vxDebugCommandUI DebugCommandUI { get; }

        public vxDebugSystem(vxEngine engine)
        {
            DebugCommandUI = new vxDebugCommandUI(engine);
        }
    }

    public class vxDebugCommandUI
    {
        private readonly vxEngine engine;
        private readonly Dictionary<string, (string Description, DebugCommandExecute Execute)> commands = new Dictionary<string, (string, DebugCommandExecute)>();
        private readonly List<string> lines = new List<string>();
        private string commandLine = "";
        public bool IsOpen;

        public vxDebugCommandUI(vxEngine engine)
        {
            this.engine = engine;
        }

        public void RegisterCommand(string command, string description, DebugCommandExecute execute)
        {
            commands[command.ToLowerInvariant()] = (description, execute);
        }

        public void Echo(string text)
        {
            Console.WriteLine(text);
            lines.Add(text);
            if (lines.Count > 12)
                lines.RemoveAt(0);
        }

        public void ExecuteCommand(string line)
        {
            List<string> words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
            if (words.Count == 0)
                return;
            Echo("> " + line);
            string name = words[0].ToLowerInvariant();
            words.RemoveAt(0);
            if (!commands.TryGetValue(name, out var entry))
            {
                Echo("Unknown command '" + name + "'. Commands: " + string.Join(", ", commands.Keys));
                return;
            }
            try
            {
                entry.Execute(this, name, words);
            }
            catch (Exception e)
            {
                Echo("Command '" + name + "' failed: " + e.Message);
            }
        }

        public void Update()
        {
            var input = engine.InputManager;
            if (input.IsNewKeyPress(Keys.F1) || input.IsNewKeyPress(Keys.OemTilde))
            {
                IsOpen = !IsOpen;
                commandLine = "";
                input.BlockKeyboard();
                return;
            }
            if (!IsOpen)
                return;
            if (input.IsNewKeyPress(Keys.Escape))
                IsOpen = false;
            foreach (char c in input.TypedText)
            {
                if (c == '\r' || c == '\n')
                {
                    ExecuteCommand(commandLine);
                    commandLine = "";
                }
                else if (c == '\b')
                    commandLine = commandLine.Length > 0 ? commandLine.Substring(0, commandLine.Length - 1) : "";
                else if (!char.IsControl(c) && c != '`' && c != '~')
                    commandLine += c;
            }
            input.BlockKeyboard();
        }

        public void Draw()
        {
            if (!IsOpen)
                return;
            var font = engine.InternalAssets.Fonts.DebugFont;
            var shown = lines.Concat(vxConsole.InGameDebugLines).Append("> " + commandLine + "_").ToList();
            float scale = 0.6f, lineHeight = font.LineSpacing * scale;
            engine.SpriteBatch.Draw(engine.InternalAssets.Textures.Blank,
                new Rectangle(0, 0, engine.GraphicsDevice.Viewport.Width, (int)(lineHeight * shown.Count + 10)), Color.Black * 0.75f);
            for (int i = 0; i < shown.Count; i++)
                engine.SpriteBatch.DrawString(font, shown[i], new Vector2(8, 5 + i * lineHeight), Color.White, 0, Vector2.Zero, scale, 0, 0);
        }
    }
}

/*
 * Shows one slide of the sandbox tutorial. Each screen keeps its slide index, loads the matching
 * image, and gives the shared caption array to the base screen through GetTutorialText. Moving
 * forward or back removes this screen and adds a new one with the index shifted by one, so each
 * slide is its own screen instance.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Weldebex.Lib.Vrtc;



using Weldebex.Lib.Vrtc.Core;

using Weldebex.Lib.Vrtc.Core.Input;
using Weldebex.Lib.Vrtc.Core.Input.Events;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.Events;
using Weldebex.Lib.Vrtc.Screens;
using Weldebex.Lib.Vrtc.Screens.Menus;
using Weldebex.Lib.Vrtc.Utilities;

using Virt = Weldebex.Lib.Vrtc.Diagnostics;
namespace Weldebex.App.CartoonPhysics
{
    public class SandboxTutorialScreen : LevelTutorialBaseScreen
    {
        /// <summary>
        /// Eleven captions, one per slide, read by SlideIndex counting from 0.
        /// </summary>
        string[] TutorialText = new string[]
        {
            "The Chaotic Workshops Sandbox is where you can let your creativity roam!",
            "The main toolbar starts with  New, Open, Save and Save As buttons",
            "You can Undo and Redo editing with these buttons!",
            "The first button here lets you test your level. The next lets you change propteries like Name, Scoring etc...",
            "The first button opens your toolbox and the next lets you see item propteries.",
            "You've seen these before! They do the same here too!",
            "When you're testing your level, use this button to set the hint screen for your level.",
            "This last one lets you exit testing to go back to editing your level!",
            "You have access to two new items in your toolbox in sandbox mode. Criteria Boxes!",
            "You can set the criteria using the properties tab for the criteria entities.",
            "Now go experiment, build, create, create chaos in your workshop!"
        };

        public SandboxTutorialScreen(int SlideIndex)
            : base("Tutorial",SlideIndex)
        {
            this.SlideIndex = SlideIndex;
            // The slide image stays null until LoadContent runs.
            texture = null;
            this.TransitionOnTime = TimeSpan.FromSeconds(.2f);
            this.TransitionOffTime = TimeSpan.FromSeconds(.2f);
        }
        public override string[] GetTutorialText()
        {
            return TutorialText;
        }

        public override void LoadContent()
        {
            // Image files are numbered from 1, so slide index 0 loads tutorial_1 and index 10
            // loads tutorial_11.
            texture = Engine.Game.Content.Load<Texture2D>("Textures/tutorial/game_sndbx/tutorial_" + (SlideIndex + 1));
            base.LoadContent();
        }


        public override void OnCancel(PlayerIndex playerIndex)
        {
            base.OnCancel(playerIndex);
        }

        public override void NextSlide_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            // The current screen is removed before the next one is added, so the slides replace
            // each other rather than stacking up.
            Engine.RemoveScreen(this);
            Engine.AddScreen(new SandboxTutorialScreen(SlideIndex + 1), PlayerIndex.One);
        }
        public override void PrevSlide_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            Engine.RemoveScreen(this);
            // Same replacement as NextSlide_Clicked, with the index one lower.
            Engine.AddScreen(new SandboxTutorialScreen(SlideIndex - 1), PlayerIndex.One);
        }
    }
}

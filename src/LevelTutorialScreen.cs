/*
 * One screen per tutorial slide. The slide index picks both the caption from TutorialText and the
 * image tutorial_(index+1), which is loaded in LoadContent. The Next and Previous handlers remove
 * the current screen and add a new one for the neighbouring index. This class does not clamp the
 * index against the 17 captions.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI.Events;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Items;

namespace Weldebex.App.CartoonPhysics
{
    public class LevelTutorialScreen : LevelTutorialBaseScreen
    {
        public LevelTutorialScreen(int SlideIndex) : base("Tutorial", SlideIndex)
        {
            // The texture stays null until LoadContent loads the slide image.
            this.SlideIndex = SlideIndex;
            texture = null;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }
        /// <summary>
        /// Seventeen captions for indices 0 to 16. Slide n pairs caption n with image
        /// tutorial_(n+1), so images and captions must stay in the same order.
        /// </summary>
        private string[] TutorialText = new string[]
        {
            "Welcome to the The Chaotic Workshop! Where you must experiment to try and solve different puzzels!",
            "BUT that means there's very little hand holding or teaching in this game, so listen up!\n" +
                        "This is (almost) all you'll get!",
            "To solve the puzzles you need to get the required items to the Green Goal squares!",
            "To test your contraption, simply click the 'Play' button!",
            "You can pause the game at any time by clicking the exit button.",
            "Toggle between Move and Rotate here. To move an item, simply select it and drag it",
            "To rotate, touch next to the item and drag up or down",
            "This button toggles between 'Position  Snapping' and 'Free Movement'!",
            "TIP: If an item has a tight fit, turning on snap can line it up to fit in!",
            "This button here will flip the item !",
            "I bet you can figure out what This one does (p.s. deletes)",
            "To see what items you have to work with, click to open the Toolbox!",
            "Most puzzles though limit how many of each item you can use!",
            "Click here to see information about the level such as scoring and to get a hint if your stuck!",
            "The Hint Level controls how much of the solution is uncovered. But you give up a star for each hint!",
            "Finally, You can zoom and pan by pinching and dragging two fingers on the screen",
            "That is all the help you get! The point of this game is to experiment and see what happens! So get cracking!"
        };

        public override string[] GetTutorialText()
        {
            return TutorialText;
        }

        public override void LoadContent()
        {
            // Example: SlideIndex 0 loads "Textures/tutorial/game_lvl/tutorial_1". The texture is
            // assigned before base.LoadContent runs.
            texture = (Engine.Game.Content.Load<Texture2D>("Textures/tutorial/game_lvl/tutorial_" + (SlideIndex + 1)));

            base.LoadContent();
        }

        public override void OnCancel(PlayerIndex playerIndex)
        {
            base.OnCancel(playerIndex);
        }

        /// <summary>
        /// The current screen is removed before its successor is added, so these handlers never
        /// leave two tutorial slides stacked.
        /// </summary>
        public override void NextSlide_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            Engine.RemoveScreen(this);
            Engine.AddScreen(new LevelTutorialScreen(SlideIndex + 1), PlayerIndex.One);
        }

        /// <summary>
        /// Mirrors NextSlide_Clicked with SlideIndex - 1; this class does not stop the index from
        /// going below zero.
        /// </summary>
        public override void PrevSlide_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            Engine.RemoveScreen(this);
            Engine.AddScreen(new LevelTutorialScreen(SlideIndex - 1), PlayerIndex.One);
        }
    }
}

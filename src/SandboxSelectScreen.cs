/*
 * A sandbox menu screen. LoadContent adds three entries: a large 300×100 entry with its own
 * background texture, a 250×80 entry, and a Back entry that invokes OnCancel.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Utilities;
using Weldebex.Lib.Vrtc.Utilities.Extensions;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc;
using Weldebex.Lib.Vrtc.GUI.Interop;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.Screens.Menus;
using Weldebex.Lib.Vrtc.Core.Input.Events;

namespace Weldebex.App.CartoonPhysics {
	public class SandboxSelectScreen:CustomvxMenuBaseScreen {
		public SandboxSelectScreen()
			: base("Sandbox") {
		}
		public override void LoadContent() {
			base.LoadContent();

			// The background texture is loaded through the game's content manager when the screen
			// loads.
			vxMenuEntry entryNew						= new vxMenuEntry(this, "New Sandbox") {
				Width								=300,
				Height								=100,
				Texture								=Engine.Game.Content.Load<Texture2D>("GUI/vxGUITheme/vxMenuEntry/Bckgrnd_Lrg")
			};
			vxMenuEntry entryOpen						= new vxMenuEntry(this, "Open Sanbox") {
				Width								=250,
				Height								=80,
			};
			vxMenuEntry entryBack						= new vxMenuEntry(this, "Back");

			entryNew.Selected							+= (object sender, PlayerIndexEventArgs e) =>{

			};

			entryOpen.Selected							+= (object sender, PlayerIndexEventArgs e) => {
	
			};

			// Back reuses the screen's cancel handler rather than a lambda of its own.
			entryBack.Selected							+= OnCancel;

			// Entries are added in this order: new, open, back.
			MenuEntries.Add(entryNew);
			MenuEntries.Add(entryOpen);
			MenuEntries.Add(entryBack);
		}
	}
}

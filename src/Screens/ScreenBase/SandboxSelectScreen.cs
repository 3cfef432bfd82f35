using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vellevio.Utilities;
using Weldebex.Lib.Vellevio.Utilities.Extensions;
using Weldebex.Lib.Vellevio.Graphics;
using Weldebex.Lib.Vellevio;
using Weldebex.Lib.Vellevio.GUI.Interop;
using Weldebex.Lib.Vellevio.GUI;
using Weldebex.Lib.Vellevio.GUI.Controls;
using Weldebex.Lib.Vellevio.Screens.Menus;
using Weldebex.Lib.Vellevio.Core.Input.Events;

namespace Weldebex.App.CartoonPhysics {
	public class SandboxSelectScreen:CustomvxMenuBaseScreen {
		public SandboxSelectScreen()
			: base("Sandbox") {
		}
		public override void LoadContent() {
			base.LoadContent();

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

			entryBack.Selected							+= OnCancel;

			MenuEntries.Add(entryNew);
			MenuEntries.Add(entryOpen);
			MenuEntries.Add(entryBack);
		}
	}
}

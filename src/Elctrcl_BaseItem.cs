/*
 * An electrical item that mirrors its connections. On each Update it is on whenever at least one
 * connected electrical item is on, and off otherwise. It calls TurnOn or TurnOff only when its
 * state has to change.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;

namespace Weldebex.App.CartoonPhysics
{
    public class Elctrcl_BaseItem : ItemBase
    {
        public Elctrcl_BaseItem(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            bool CheckShouldBeOn = false;
            // The loop stops at the first item that is on; an empty list leaves the item off.
            foreach (ItemBase item in this.ConnectedElectricalItems)
                if (item.IsOn)
                {
                    CheckShouldBeOn = true;
                    break;
                }


            if (IsOn == true)
            {
                if (CheckShouldBeOn == false)
                    this.TurnOff();
            }
            else
            {
                if (CheckShouldBeOn == true)
                    this.TurnOn();
            }
        }
    }
}

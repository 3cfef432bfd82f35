/*
 * An undoable command that rotates one item: it keeps the item's id with its rotation before and
 * after the change. Do and Undo each look the item up by id and assign the matching angle, and do
 * nothing when no item is found. Tag labels the command with the id.
 */
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.Entities.Particles;
using Weldebex.Lib.Vrtc.Core.Entities.Primitives2D;
using Weldebex.Lib.Vrtc.Core.Entities.Primitives2D.Drawable;
using Weldebex.Lib.Vrtc.Physics.Particles.Rigid;
using Weldebex.Lib.Vrtc.Utility;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;

namespace Weldebex.App.CartoonPhysics
{
    public class cmdOnItemRotate : BaseCommand
    {
        /// <summary>
        /// Only the id is kept, so the item is found again on every Do and Undo.
        /// </summary>
        string id;
        float InitRotation;
        float NewRotation;

        public cmdOnItemRotate(vxEngine Engine, string id, float InitRotation, float NewRotation) : base(Engine)
        {
            this.id = id;
            this.InitRotation = InitRotation;
            this.NewRotation = NewRotation;
            // For example, id "box1" gives the tag "Rotate: box1".
            Tag = "Rotate: " + id;
        }

        public override void Do()
        {
            base.Do();
            ItemBase item = GetItemFromID(id);

            // If no item has this id, the command does nothing.
            if (item != null)
            {
                item.Rotation = NewRotation;
            }
        }

        public override void Undo()
        {
            base.Undo();
            ItemBase item = GetItemFromID(id);

            if (item != null)
            {
                item.Rotation = InitRotation;
            }
        }
    }
}

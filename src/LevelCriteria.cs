/*
 * Describes one goal for a level: the kind of criterion, which item type it concerns, how many
 * items it needs, and whether it has been met. The constructor also makes a scroll-bar GUI item
 * tied to this criterion.
 */
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.GUI;
using Microsoft.Xna.Framework.Graphics;

using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;

using Microsoft.Xna.Framework;

using Weldebex.Lib.Vrtc.Drawing;

using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Input;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;

namespace Weldebex.App.CartoonPhysics
{
  public class LevelCriteria
  {
    public CriteriaType CriteriaType;

    public ItemTypes ItemType;

    public int NumberOfItemsRequired;

    public bool CriteriaMet;

    public CriteriaScrollBarGuiItem ScrollBarItem;

    public LevelCriteria(vxEngine Engine, CriteriaType CriteriaType, ItemTypes ItemType, int NumberOfItemsRequired)
    {
      this.CriteriaType = CriteriaType;
      this.ItemType = ItemType;
      this.NumberOfItemsRequired = NumberOfItemsRequired;
      // The GUI item receives this instance, so it refers to the same fields set above.
      this.ScrollBarItem = new CriteriaScrollBarGuiItem(Engine, this);
    }
  }
}

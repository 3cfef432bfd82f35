// Stand-in for the maker's engine Weldebex.Lib.Vrtc: commands that can be undone, and their undo/redo stacks.
using System.Collections.Generic;

namespace Weldebex.Lib.Vrtc.Commands
{
    public abstract class vxCommand
    {
        public virtual void Do() { }
        public virtual void Undo() { }
    }

    public class vxCommandManager
    {
        readonly Stack<vxCommand> done = new Stack<vxCommand>();
        readonly Stack<vxCommand> undone = new Stack<vxCommand>();

        public bool CanUndo
        {
            get { return done.Count > 0; }
        }

        public bool CanRedo
        {
            get { return undone.Count > 0; }
        }

        public void Add(vxCommand command)
        {
            command.Do();
            done.Push(command);
            undone.Clear();
        }

        public void Undo()
        {
            if (!CanUndo)
                return;
            vxCommand command = done.Pop();
            command.Undo();
            undone.Push(command);
        }

        public void ReDo()
        {
            if (!CanRedo)
                return;
            vxCommand command = undone.Pop();
            command.Do();
            done.Push(command);
        }
    }
}

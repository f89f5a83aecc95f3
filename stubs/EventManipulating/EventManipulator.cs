// Stand-in for the outside mouse-event library: event manipulators and the stack (event context)
// that hands a control's mouse and key events to the manipulator on top. A manipulator is pushed
// on a context; the one below is suspended until the top one is popped. Written from the callers
// in the plot panes (027).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.EventManipulating.Model
{
    /// <summary>
    /// A handler of a control's mouse and key events while it is on top of its context.
    /// </summary>
    public interface IEventManipulator : IDisposable
    {
        IEventContext EventContext { get; }
        void OnStart();
        void OnEnd();
        void OnSuspend();
        void OnResume();
        void OnMouseDown(object sender, MouseEventArgs e);
        void OnMouseMove(object sender, MouseEventArgs e);
        void OnMouseUp(object sender, MouseEventArgs e);
        void OnMouseDoubleClick(object sender, MouseEventArgs e);
        void OnDoubleClick(object sender, EventArgs e);
        void OnKeyDown(object sender, KeyEventArgs e);
    }

    /// <summary>
    /// A stack of manipulators fed by the events of the controls registered with it.
    /// </summary>
    public interface IEventContext
    {
        IEventManipulator Top { get; }
        int StackCount { get; }
        void Push(IEventManipulator em);
        void Pop(IEventManipulator em);
        void RegisterControl(Control control);
        void RevokeControl(Control control);
    }

    /// <summary>
    /// The default context: hands each event of its registered controls to the manipulator on top.
    /// </summary>
    public class DefaultEventContext : IEventContext, IDisposable
    {
        private readonly List<IEventManipulator> m_stack = new List<IEventManipulator>();
        private readonly List<Control> m_controls = new List<Control>();

        /// <summary>
        /// The manipulator on top, or null when the stack is empty.
        /// </summary>
        public IEventManipulator Top
        {
            get { return m_stack.Count == 0 ? null : m_stack[m_stack.Count - 1]; }
        }

        public int StackCount
        {
            get { return m_stack.Count; }
        }

        /// <summary>
        /// Suspends the current top and starts the given manipulator on top of it.
        /// </summary>
        public virtual void Push(IEventManipulator em)
        {
            if (em == null)
            {
                throw new ArgumentNullException("em");
            }
            IEventManipulator top = Top;
            if (top != null)
            {
                top.OnSuspend();
            }
            m_stack.Add(em);
            em.OnStart();
        }

        /// <summary>
        /// Ends and disposes the given manipulator; when it was on top, the one below resumes.
        /// </summary>
        public virtual void Pop(IEventManipulator em)
        {
            int index = m_stack.LastIndexOf(em);
            if (index < 0)
            {
                return;
            }
            bool wasTop = index == m_stack.Count - 1;
            m_stack.RemoveAt(index);
            em.OnEnd();
            em.Dispose();
            if (wasTop && Top != null)
            {
                Top.OnResume();
            }
        }

        public void RegisterControl(Control control)
        {
            if (control == null || m_controls.Contains(control))
            {
                return;
            }
            m_controls.Add(control);
            control.MouseDown += OnMouseDown;
            control.MouseMove += OnMouseMove;
            control.MouseUp += OnMouseUp;
            control.MouseDoubleClick += OnMouseDoubleClick;
            control.DoubleClick += OnDoubleClick;
            control.KeyDown += OnKeyDown;
        }

        public void RevokeControl(Control control)
        {
            if (control == null || !m_controls.Remove(control))
            {
                return;
            }
            control.MouseDown -= OnMouseDown;
            control.MouseMove -= OnMouseMove;
            control.MouseUp -= OnMouseUp;
            control.MouseDoubleClick -= OnMouseDoubleClick;
            control.DoubleClick -= OnDoubleClick;
            control.KeyDown -= OnKeyDown;
        }

        /// <summary>
        /// Revokes every control and pops every manipulator.
        /// </summary>
        public void Dispose()
        {
            foreach (Control control in m_controls.ToArray())
            {
                RevokeControl(control);
            }
            while (Top != null)
            {
                Pop(Top);
            }
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (Top != null) Top.OnMouseDown(sender, e);
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (Top != null) Top.OnMouseMove(sender, e);
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (Top != null) Top.OnMouseUp(sender, e);
        }

        private void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (Top != null) Top.OnMouseDoubleClick(sender, e);
        }

        private void OnDoubleClick(object sender, EventArgs e)
        {
            if (Top != null) Top.OnDoubleClick(sender, e);
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (Top != null) Top.OnKeyDown(sender, e);
        }
    }

    /// <summary>
    /// Base class of manipulators. It keeps the state of the current press: the button, the press
    /// point, the last point seen, and whether the mouse has moved more than DragSize pixels with
    /// the button down (a drag). A release ends the drag.
    /// </summary>
    public class EventManipulator : IEventManipulator
    {
        private readonly IEventContext m_context;
        private bool m_pressed;
        private bool m_dragging;
        private int m_dragSize = 4;
        private Point m_startPoint;
        private Point m_lastPoint;
        private MouseButtons m_lastButton = MouseButtons.None;

        protected EventManipulator(IEventContext context)
        {
            m_context = context;
        }

        public IEventContext EventContext
        {
            get { return m_context; }
        }

        /// <summary>
        /// True between a press that has moved more than DragSize pixels and its release.
        /// </summary>
        public bool Dragging
        {
            get { return m_dragging; }
            protected set { m_dragging = value; }
        }

        /// <summary>
        /// Pixels the mouse must move with a button down before the press counts as a drag.
        /// </summary>
        public int DragSize
        {
            get { return m_dragSize; }
            set { m_dragSize = value; }
        }

        /// <summary>
        /// Point where the current press (or drag) started.
        /// </summary>
        public Point StartPoint
        {
            get { return m_startPoint; }
            protected set { m_startPoint = value; }
        }

        /// <summary>
        /// Last mouse point handed to this manipulator.
        /// </summary>
        public Point LastPoint
        {
            get { return m_lastPoint; }
        }

        /// <summary>
        /// Button of the last press.
        /// </summary>
        public MouseButtons LastButton
        {
            get { return m_lastButton; }
        }

        /// <summary>
        /// True while a button pressed on this manipulator is held.
        /// </summary>
        protected bool Pressed
        {
            get { return m_pressed; }
            set { m_pressed = value; }
        }

        public void Push()
        {
            m_context.Push(this);
        }

        public void Pop()
        {
            m_context.Pop(this);
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnEnd()
        {
        }

        public virtual void OnSuspend()
        {
        }

        /// <summary>
        /// A manipulator resumes with no press or drag under way (the press went to the one above).
        /// </summary>
        public virtual void OnResume()
        {
            m_pressed = false;
            m_dragging = false;
        }

        public virtual void OnMouseDown(object sender, MouseEventArgs e)
        {
            m_pressed = true;
            m_dragging = false;
            m_lastButton = e.Button;
            m_startPoint = e.Location;
            m_lastPoint = e.Location;
        }

        public virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
            m_lastPoint = e.Location;
            if (m_pressed && !m_dragging && e.Button != MouseButtons.None
                && (Math.Abs(e.X - m_startPoint.X) > m_dragSize || Math.Abs(e.Y - m_startPoint.Y) > m_dragSize))
            {
                m_dragging = true;
                OnBeginDrag(sender, e);
            }
        }

        public virtual void OnMouseUp(object sender, MouseEventArgs e)
        {
            m_lastPoint = e.Location;
            m_pressed = false;
            m_dragging = false;
        }

        public virtual void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            m_lastPoint = e.Location;
            m_lastButton = e.Button;
        }

        public virtual void OnDoubleClick(object sender, EventArgs e)
        {
        }

        public virtual void OnKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Called once when the press turns into a drag.
        /// </summary>
        protected virtual void OnBeginDrag(object sender, MouseEventArgs e)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

// Stand-in for OpenTK.GLControl (the OpenTK.GLControl package, which NuGet does not serve).
// A UserControl that owns an OpenTK 2.0 GraphicsContext rendering into its own window, with
// only the members ShogiBoardControl, BoardGraphics and the 002 designers call.
// On Mono/X11 the window info is built from Mono's internal XplatUIX11 display, screen and root
// window and a GLX visual asking RGBA, double buffer and depth.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using OpenTK.Graphics;
using OpenTK.Platform;

namespace OpenTK
{
    public class GLControl : UserControl
    {
        private readonly GraphicsMode mode;
        private IWindowInfo windowInfo;
        private IGraphicsContext context;
        private bool vsync;

        public GLControl(GraphicsMode mode)
        {
            this.mode = mode;
            // GL draws the whole client area, so WinForms must not paint a background over it.
            SetStyle(ControlStyles.Opaque | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            DoubleBuffered = false;
        }

        /// <summary>
        /// The control's GL context; null until the handle is created.
        /// </summary>
        public IGraphicsContext Context
        {
            get { return context; }
        }

        /// <summary>
        /// Waits for the vertical retrace on SwapBuffers. Kept until the context exists.
        /// </summary>
        public bool VSync
        {
            get { return vsync; }
            set
            {
                vsync = value;
                if (context != null)
                {
                    context.SwapInterval = value ? 1 : 0;
                }
            }
        }

        public void MakeCurrent()
        {
            context.MakeCurrent(windowInfo);
        }

        public void SwapBuffers()
        {
            context.SwapBuffers();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            // native X11/Windows, never SDL2: the window info below is the platform's own
            Toolkit.Init(new ToolkitOptions { Backend = PlatformBackend.PreferNative });
            windowInfo = Environment.OSVersion.Platform == PlatformID.Win32NT
                ? Utilities.CreateWindowsWindowInfo(Handle)
                : CreateX11WindowInfo(Handle);
            context = new GraphicsContext(mode, windowInfo);
            context.MakeCurrent(windowInfo);
            ((IGraphicsContextInternal)context).LoadAll();
            context.SwapInterval = vsync ? 1 : 0;
            base.OnHandleCreated(e);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            if (context != null)
            {
                context.Dispose();
                context = null;
            }
            base.OnHandleDestroyed(e);
        }

        protected override void OnResize(EventArgs e)
        {
            if (context != null)
            {
                context.Update(windowInfo);
            }
            base.OnResize(e);
        }

        private static IWindowInfo CreateX11WindowInfo(IntPtr handle)
        {
            Type xplatUI = Type.GetType("System.Windows.Forms.XplatUIX11, System.Windows.Forms");
            const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
            IntPtr display = (IntPtr)xplatUI.GetField("DisplayHandle", flags).GetValue(null);
            IntPtr root = (IntPtr)xplatUI.GetField("RootWindow", flags).GetValue(null);
            int screen = (int)xplatUI.GetField("ScreenNo", flags).GetValue(null);
            // GLX_RGBA, GLX_DOUBLEBUFFER, GLX_DEPTH_SIZE 1, None
            IntPtr visual = glXChooseVisual(display, screen, new int[] { 4, 5, 12, 1, 0 });
            if (visual == IntPtr.Zero)
            {
                throw new NotSupportedException("No GLX visual with RGBA, double buffer and depth.");
            }
            return Utilities.CreateX11WindowInfo(display, screen, handle, root, visual);
        }

        [DllImport("libGL.so.1")]
        private static extern IntPtr glXChooseVisual(IntPtr display, int screen, int[] attribs);
    }
}

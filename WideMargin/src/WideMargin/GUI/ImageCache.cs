/*
 * Renders five stock icons once, through a hidden widget, and hands out the same pixbufs from one
 * shared instance that the first call to Get creates.
 */
using System;
using Gtk;

namespace WideMargin.GUI
{
    /// <summary>
    /// The program's images, drawn from GTK's own stock icons.
    /// </summary>
    public class ImageCache
    {
        static ImageCache _imageCache;

        ImageCache ( )
        {
            // An unshown Invisible widget gives RenderIcon a style to draw with.
            Invisible renderer = new Invisible ( );
            MainIconSmall = renderer.RenderIcon ( Stock.Index, IconSize.Menu, null );
            CloseImage = renderer.RenderIcon ( Stock.Close, IconSize.Menu, null );
            BackArrow = renderer.RenderIcon ( Stock.GoBack, IconSize.Button, null );
            ForwardArrow = renderer.RenderIcon ( Stock.GoForward, IconSize.Button, null );
            Settings = renderer.RenderIcon ( Stock.Preferences, IconSize.Button, null );
        }

        public static ImageCache Get ( )
        {
            // The first caller creates the instance; every later call returns that same one.
            if ( _imageCache == null )
            {
                _imageCache = new ImageCache ( );
            }
            return _imageCache;
        }

        public Gdk.Pixbuf MainIconSmall { get; private set; }

        public Gdk.Pixbuf CloseImage { get; private set; }

        public Gdk.Pixbuf BackArrow { get; private set; }

        public Gdk.Pixbuf ForwardArrow { get; private set; }

        public Gdk.Pixbuf Settings { get; private set; }
    }
}

public partial class MainWindow
{
	/// <summary>
	/// Sets the window's title, default size and position, shows it, and routes the close request
	/// to OnDeleteEvent, which quits the GTK main loop.
	/// </summary>
	protected virtual void Build ()
	{
		global::Stetic.Gui.Initialize (this);
		this.Name = "MainWindow";
		this.Title = global::Mono.Unix.Catalog.GetString ("Wide Margin");
		this.WindowPosition = global::Gtk.WindowPosition.CenterOnParent;
		if ((this.Child != null)) {
			this.Child.ShowAll ();
		}
		this.DefaultWidth = 670;
		this.DefaultHeight = 575;
		this.Show ();
		this.DeleteEvent += new global::Gtk.DeleteEventHandler (this.OnDeleteEvent);
	}
}

/*
 * Builds the page's widget tree in code. The page holds a vertical box whose first row is a
 * toolbar of back button, forward button, entry and menu button, and whose second row is an empty
 * horizontal button box. Each of the three buttons holds a centred alignment around an empty image
 * and label, and SearchPage's constructor later sets the button images. The page then hides itself
 * and connects the three buttons' Clicked signals to SearchPage's handlers.
 */
namespace WideMargin.GUI
{
	public partial class SearchPage
	{
		private global::Gtk.VBox vbox4;
		private global::Gtk.HBox hbox1;
		private global::Gtk.Button _backButton;
		private global::Gtk.Button _forwardButton;
		private global::Gtk.Entry _bibleBar;
		private global::Gtk.Button _menuButton;
		private global::Gtk.HButtonBox hbuttonbox2;

		protected virtual void Build ()
		{
			global::Stetic.Gui.Initialize (this);
			// Attach hooks the size handlers, so the page takes the size of vbox4, which is added
			// below.
			global::Stetic.BinContainer.Attach (this);
			this.Name = "WideMargin.GUI.SearchPage";
			this.vbox4 = new global::Gtk.VBox ();
			this.vbox4.Name = "vbox4";
			this.hbox1 = new global::Gtk.HBox ();
			this.hbox1.Name = "hbox1";
			this.hbox1.Spacing = 2;

			this._backButton = new global::Gtk.Button ();
			this._backButton.CanFocus = true;
			this._backButton.Name = "_backButton";
			this._backButton.UseUnderline = true;
			this._backButton.Relief = global::Gtk.ReliefStyle.None;
			// The 0.5 values centre the alignment's child, and the zero scales keep that child at
			// its natural size instead of stretching it across the button.
			global::Gtk.Alignment backAlignment = new global::Gtk.Alignment (0.5F, 0.5F, 0F, 0F);
			global::Gtk.HBox backBox = new global::Gtk.HBox ();
			backBox.Spacing = 2;
			global::Gtk.Image backImage = new global::Gtk.Image ();
			backBox.Add (backImage);
			global::Gtk.Label backLabel = new global::Gtk.Label ();
			backBox.Add (backLabel);
			backAlignment.Add (backBox);
			this._backButton.Add (backAlignment);
			this.hbox1.Add (this._backButton);
			// The indexer returns the box's packing record for this child. Turning Expand and Fill
			// off keeps the button at its natural width, so the spare width goes to the entry.
			global::Gtk.Box.BoxChild backChild = ((global::Gtk.Box.BoxChild)(this.hbox1 [this._backButton]));
			backChild.Position = 0;
			backChild.Expand = false;
			backChild.Fill = false;

			this._forwardButton = new global::Gtk.Button ();
			this._forwardButton.CanFocus = true;
			this._forwardButton.Name = "_forwardButton";
			this._forwardButton.UseUnderline = true;
			this._forwardButton.Relief = global::Gtk.ReliefStyle.None;
			global::Gtk.Alignment forwardAlignment = new global::Gtk.Alignment (0.5F, 0.5F, 0F, 0F);
			global::Gtk.HBox forwardBox = new global::Gtk.HBox ();
			forwardBox.Spacing = 2;
			global::Gtk.Image forwardImage = new global::Gtk.Image ();
			forwardBox.Add (forwardImage);
			global::Gtk.Label forwardLabel = new global::Gtk.Label ();
			forwardBox.Add (forwardLabel);
			forwardAlignment.Add (forwardBox);
			this._forwardButton.Add (forwardAlignment);
			this.hbox1.Add (this._forwardButton);
			global::Gtk.Box.BoxChild forwardChild = ((global::Gtk.Box.BoxChild)(this.hbox1 [this._forwardButton]));
			forwardChild.Position = 1;
			forwardChild.Expand = false;
			forwardChild.Fill = false;

			this._bibleBar = new global::Gtk.Entry ();
			this._bibleBar.CanFocus = true;
			this._bibleBar.Name = "_bibleBar";
			this._bibleBar.IsEditable = true;
			this._bibleBar.InvisibleChar = 'n';
			this.hbox1.Add (this._bibleBar);
			global::Gtk.Box.BoxChild bibleBarChild = ((global::Gtk.Box.BoxChild)(this.hbox1 [this._bibleBar]));
			// Only the position is set here, so the entry keeps the expand and fill it was added
			// with and takes up the spare width of the row.
			bibleBarChild.Position = 2;

			this._menuButton = new global::Gtk.Button ();
			this._menuButton.CanFocus = true;
			this._menuButton.Name = "_menuButton";
			this._menuButton.UseUnderline = true;
			this._menuButton.Relief = global::Gtk.ReliefStyle.None;
			global::Gtk.Alignment menuAlignment = new global::Gtk.Alignment (0.5F, 0.5F, 0F, 0F);
			global::Gtk.HBox menuBox = new global::Gtk.HBox ();
			menuBox.Spacing = 2;
			global::Gtk.Image menuImage = new global::Gtk.Image ();
			menuBox.Add (menuImage);
			global::Gtk.Label menuLabel = new global::Gtk.Label ();
			menuBox.Add (menuLabel);
			menuAlignment.Add (menuBox);
			this._menuButton.Add (menuAlignment);
			this.hbox1.Add (this._menuButton);
			global::Gtk.Box.BoxChild menuChild = ((global::Gtk.Box.BoxChild)(this.hbox1 [this._menuButton]));
			menuChild.Position = 3;
			menuChild.Expand = false;
			menuChild.Fill = false;

			this.vbox4.Add (this.hbox1);
			global::Gtk.Box.BoxChild hbox1Child = ((global::Gtk.Box.BoxChild)(this.vbox4 [this.hbox1]));
			hbox1Child.Position = 0;
			hbox1Child.Expand = false;
			// With Expand off, the toolbar row keeps its natural height, and the frame that
			// SearchPage appends later gets the remaining space below.
			hbox1Child.Fill = false;

			this.hbuttonbox2 = new global::Gtk.HButtonBox ();
			this.hbuttonbox2.Name = "hbuttonbox2";
			this.vbox4.Add (this.hbuttonbox2);
			global::Gtk.Box.BoxChild buttonBoxChild = ((global::Gtk.Box.BoxChild)(this.vbox4 [this.hbuttonbox2]));
			buttonBoxChild.Position = 1;
			buttonBoxChild.Expand = false;
			buttonBoxChild.Fill = false;

			this.Add (this.vbox4);
			if ((this.Child != null)) {
				this.Child.ShowAll ();
			}
			// ShowAll has made every child visible, but Hide leaves the page itself hidden until
			// MainWindow.AddTab calls the notebook's ShowAll.
			this.Hide ();
			this._backButton.Clicked += new global::System.EventHandler (this.HandleBackButtonClicked);
			this._forwardButton.Clicked += new global::System.EventHandler (this.HandleForwardButtonClicked);
			this._menuButton.Clicked += new global::System.EventHandler (this.HandleMenuClicked);
		}
	}
}

/*
 * A top-level window holds a notebook of search tabs followed by one fixed "+" page, and selecting
 * the "+" page raises NewTabRequest instead of showing a tab. AddTab inserts each new SearchPage
 * just before the "+" page, so _tabPages keeps the same order as the notebook's tabs and a page
 * index also indexes the list. Closing a tab removes it from both. When only the "+" page would
 * remain, the window is destroyed and the application quits.
 */
using System;
using System.Collections.Generic;
using WideMargin.GUI;
using WideMargin.Utilities;
using WideMargin.MVCInterfaces;

public partial class MainWindow: Gtk.Window
{	
	Gtk.Notebook _noteBook;
	List<SearchPage> _tabPages;
    EventLocker _eventLock = new EventLocker ( );


    public event EventHandler<EventArgs> NewTabRequest
    {
        add
        {
            _eventLock.Add ( ref _newTabRequest, value );
        }
        remove
        {
            _eventLock.Remove ( ref _newTabRequest, value );
        }
    }
    event EventHandler<EventArgs> _newTabRequest;
	
	public MainWindow():base(Gtk.WindowType.Toplevel)
	{
		this.Build();
		this.HeightRequest=672;
		this.WidthRequest=800;
		_tabPages=new List<SearchPage> (  );
		_noteBook=new Gtk.Notebook();
		_noteBook.Scrollable = true;
		// The "+" page must stay last, because the switch handler and AddTab both treat the final
		// index as the new-tab slot.
		_noteBook.AppendPage(new Gtk.Label(),new Gtk.Label("+"));
		_noteBook.SwitchPage+=HandleNoteBookSwitchPage;
		Add(_noteBook);
		_noteBook.ShowAll ( );

        Icon = ImageCache.Get ( ).MainIconSmall;
	}
	
	void HandleNoteBookSwitchPage (object o, Gtk.SwitchPageArgs args)
	{
		if(args.PageNum == _noteBook.NPages-1)
		{
            EventHelper.Fire(_newTabRequest,this,new EventArgs());
		}
		else
		{
			_tabPages[(int)args.PageNum].FocusBibleBar();
		}
	}
	
	internal SearchPage AddTab(bool show)
	{
		SearchPage searchPage=new SearchPage();
		searchPage.Closing+=OnTabClosing;
		_tabPages.Add(searchPage);
		int pageNum=_noteBook.InsertPage(searchPage,searchPage.CreateTabTitle(),_noteBook.Children.Length-1);
		_noteBook.ShowAll();
		if(show)
		{
			ActivateTab(pageNum);
			searchPage.FocusBibleBar();
		}
        return searchPage;
	}

	void ActivateTab (int pageIndex)
	{
		this.Invoke(() => {
			_noteBook.CurrentPage = pageIndex;
		});
	}
	
	void OnTabClosing (object sender, EventArgs args)
	{
		Gtk.Widget tab=(Gtk.Widget)sender;
		int index=_noteBook.PageNum(tab);
		int nPages=_noteBook.NPages;
		if(index==_noteBook.NPages-2)
		{
			if(nPages-3>=0)
			{
				_noteBook.CurrentPage=_noteBook.NPages-3;
			}
		}
		_noteBook.Remove(tab);
		_tabPages.Remove(tab as SearchPage);
		nPages--;
		// nPages was read before the removal and includes the "+" page, so 1 after the decrement
		// means no search tab is left; for example, closing the only tab takes it from 2 to 1.
		if(nPages==1)
		{
            Destroy ( );
            OnDestroyed ( );
            Gtk.Application.Quit ( );
		}
	}
	
	protected void OnDeleteEvent (object sender, Gtk.DeleteEventArgs a)
	{
		Gtk.Application.Quit ();
		a.RetVal = true;
	}
}

/*
 * Support code for designer-built Build methods. Gui.Initialize records in a static flag that it
 * has run. BinContainer.Attach forwards a Bin's size request and allocation to its child.
 * ActionGroups looks up an action group by name, with the Type overload passing on the type's full
 * name.
 */
namespace Stetic {
	
	
	internal class Gui {
		
		private static bool initialized;
		
		internal static void Initialize (Gtk.Widget iconRenderer)
		{
			if ((Gui.initialized == false)) {
				Gui.initialized = true;
			}
		}
	}
	
	internal class BinContainer {
		
		// A Gtk.Bin neither requests nor allocates a size of its own: this passes both on to its child.
		internal static void Attach (Gtk.Bin bin)
		{
			bin.SizeRequested += delegate (object sender, Gtk.SizeRequestedArgs args) {
				if ((bin.Child != null)) {
					args.Requisition = bin.Child.SizeRequest ();
				}
			};
			bin.SizeAllocated += delegate (object sender, Gtk.SizeAllocatedArgs args) {
				if ((bin.Child != null)) {
					bin.Child.Allocation = args.Allocation;
				}
			};
		}
	}
	
	internal class ActionGroups {
		
		public static Gtk.ActionGroup GetActionGroup (System.Type type)
		{
			return ActionGroups.GetActionGroup (type.FullName);
		}
		
		public static Gtk.ActionGroup GetActionGroup (string name)
		{
			return null;
		}
	}
}

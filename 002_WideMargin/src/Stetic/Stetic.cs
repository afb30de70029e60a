namespace Stetic {
	
	
	internal class Gui {
		
		private static bool initialized;
		
		internal static void Initialize (Gtk.Widget iconRenderer)
		{
			// Only the first call sets the flag; later calls do nothing.
			if ((Gui.initialized == false)) {
				Gui.initialized = true;
			}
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

/*
 * Gives access to the assembly's gps2.Properties.Resources resources through one ResourceManager,
 * created on first use and then reused, plus a settable culture that starts as null.
 */
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace gps2.Properties
{
	internal class Resources
	{
		private static ResourceManager _resMgr;

		private static CultureInfo _resCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(_resMgr, null))
				{
					_resMgr = new ResourceManager("gps2.Properties.Resources", typeof(Resources).Assembly);
				}
				return _resMgr;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static CultureInfo Culture
		{
			get
			{
				return _resCulture;
			}
			set
			{
				_resCulture = value;
			}
		}

		internal Resources()
		{
		}
	}
}

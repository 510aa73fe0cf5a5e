/*
 * Extends the page validator contract with a validation group name.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public interface IValidatedControl : IValidator
    {
        string ValidationGroup
        {
            get;
            set;
        }
    }
}

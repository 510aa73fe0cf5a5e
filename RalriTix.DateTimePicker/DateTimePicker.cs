/*
 * Combines a text box, a toggle button and a pop-up Calendar into one ASP.NET web control, so a
 * date can be typed or picked. CreateChildControls builds and styles the child controls and wires
 * their events. RenderContents then writes them in an order chosen by CalendarPosition. Settings
 * live in ViewState under keys named after ViewStateConstants members, while the date itself lives
 * only in the text box's Text, which DateValue parses and formats. Clicking the button opens or
 * closes the calendar; picking a day writes it back to the text box, closes the calendar and
 * raises SelectionChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace RalriTix.DateTimePicker
{
	[ToolboxData("<{0}:DateTimePicker runat=server></{0}:DateTimePicker>")]
	[DefaultEvent("SelectionChanged")]
	[ValidationProperty("TextValue")]
    [DefaultProperty("Text")]
    public class DateTimePicker : WebControl, INamingContainer
	{
		/// <summary>
		/// Read by both CreateChildControls, for the panel's CSS, and RenderContents, for the order
		/// of the child controls.
		/// </summary>
		public enum CalendarDisplay
		{
			DisplayRight, 
			DisplayBelow
		}

		/// <summary>
		/// Each member's ToString name is its ViewState key, so renaming a member changes where
		/// that setting is stored.
		/// </summary>
		private enum ViewStateConstants
		{
			ValidationGroup,
			RegularExpression,
			ErrorMessage,
			RegExText,
			CalendarPosition,
			FormatString,
			ExpandLabel,
			CollapseLabel,
			ApplyDefaultStyle,
			CausesValidation
		}
        
        #region Controls

        /// <summary>
        /// These children exist from construction, but they join Controls only in
        /// CreateChildControls.
        /// </summary>
        public TextBox txtDate = new TextBox();
		public Calendar calDate = new Calendar();
		public Button btnDate = new Button();
		public Panel pnlCalendar = new Panel();

		#endregion

		#region Properties

		[Category("Behaviour"), Localizable(true)]
		public CalendarDisplay CalendarPosition
		{
			set
			{
				ViewState[ViewStateConstants.CalendarPosition.ToString()] = value;
			}
			get
			{
				// A missing entry is first stored as DisplayRight, so the unboxing cast below
				// never sees null.
				if(ViewState[ViewStateConstants.CalendarPosition.ToString()] == null)
					ViewState[ViewStateConstants.CalendarPosition.ToString()] = CalendarDisplay.DisplayRight;
				return (CalendarDisplay)ViewState[ViewStateConstants.CalendarPosition.ToString()];
			}
		}

		/// <summary>
		/// ValidationProperty points validators here, so they check the raw text rather than a
		/// parsed date.
		/// </summary>
		public string TextValue
		{
			get
			{
				return txtDate.Text;
			}
		}

		[Category("Behaviour"), Localizable(true), Bindable(true, BindingDirection.TwoWay)]
		public DateTime DateValue
		{
			set
			{
				// DateTime.MinValue stands for "no date": setting it clears the text box, and the
				// getter returns it for empty or unparsable text.
				if(value == DateTime.MinValue)
					txtDate.Text = "";
				else
				{
					txtDate.Text = value.ToShortDateString();
				}
			}
			get
			{
				try
				{
					if (txtDate.Text == "") return DateTime.MinValue;
					// Parse and ToShortDateString both use the current culture; text such as "abc"
					// throws FormatException and yields MinValue.
					return DateTime.Parse(txtDate.Text);
				}
				catch(ArgumentNullException)
				{
					return DateTime.MinValue;
				}
				catch(FormatException)
				{
					return DateTime.MinValue;
				}
			}
        }

        [Themeable(false), DefaultValue(""), Category("Behavior")]
        public virtual string ValidationGroup {
            get {
                // Unlike CalendarPosition, the default here is returned without being stored.
                if (ViewState[ViewStateConstants.ValidationGroup.ToString()] == null) {
                    return string.Empty;
                }
                else {
                    return (string)ViewState[ViewStateConstants.ValidationGroup.ToString()];
                }
            }
            set {
                ViewState[ViewStateConstants.ValidationGroup.ToString()] = value;
            }
        }

		[Category("Appearance"), Localizable(true), DefaultValue("+"), Bindable(true)]
		public string ExpandButtonLabel
		{
			set
			{
				ViewState[ViewStateConstants.ExpandLabel.ToString()] = value;
			}
			get
			{
				string strReturn = (string)ViewState[ViewStateConstants.ExpandLabel.ToString()];
				// Null means never set and falls back to "+"; an explicitly stored empty string is
				// returned as is.
				return (strReturn == null ? "+" : strReturn);
			}
		}

		[Category("Appearance"), Localizable(true), DefaultValue("-"), Bindable(true)]
		public string CollapseButtonLabel
		{
			set
			{
				ViewState[ViewStateConstants.CollapseLabel.ToString()] = value;
			}
			get
			{
				string strReturn = (string)ViewState[ViewStateConstants.CollapseLabel.ToString()];
				return (strReturn == null ? "-" : strReturn);
			}
		}

		[Category("Appearance"), Localizable(true), DefaultValue(true)]
		public bool ApplyDefaultStyle
		{
			set
			{
				ViewState[ViewStateConstants.ApplyDefaultStyle.ToString()] = value;
			}
			get
			{
				if(ViewState[ViewStateConstants.ApplyDefaultStyle.ToString()] == null)
					ViewState[ViewStateConstants.ApplyDefaultStyle.ToString()] = true;
				return (bool)ViewState[ViewStateConstants.ApplyDefaultStyle.ToString()];
			}
		}

		[Category("Appearance"), Localizable(false), DefaultValue(false)]
		public bool CausesValidation
		{
			set
			{
				ViewState[ViewStateConstants.CausesValidation.ToString()] = value;
				// Also pushed to the button at once, so a change made after CreateChildControls
				// still takes effect.
				btnDate.CausesValidation = value;
			}
			get
			{
				if(ViewState[ViewStateConstants.CausesValidation.ToString()] == null)
					ViewState[ViewStateConstants.CausesValidation.ToString()] = false;
				return (bool)ViewState[ViewStateConstants.CausesValidation.ToString()];
			}
			
		}

		#endregion

		#region Events

		/// <summary>
		/// Backing delegate for the custom accessors; both accessors are Synchronized, so
		/// concurrent subscribe and unsubscribe calls are serialized.
		/// </summary>
		private EventHandler m_SelectionChanged;

		public event EventHandler SelectionChanged
		{
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
			add
			{
				m_SelectionChanged += value;
			}
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                m_SelectionChanged -= value;
            }
		}
		
		/// <summary>
		/// Raised from calDate_SelectionChanged only after txtDate is updated, so handlers reading
		/// DateValue see the new date.
		/// </summary>
		protected virtual void OnSelectionChanged()
		{
			if(m_SelectionChanged != null)
				m_SelectionChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// The open or closed state is read from calDate.Visible. Opening disables typing, and when
		/// the text parses, it selects that date and scrolls the calendar to its month.
		/// </summary>
		protected void btnDate_Click(object sender, System.EventArgs e)
		{
			if(calDate.Visible == false)
			{
				calDate.Visible = true;
				txtDate.Enabled = false;
				btnDate.Text = CollapseButtonLabel;
				if(DateValue != DateTime.MinValue)
				{
					calDate.SelectedDate = DateValue;
					calDate.VisibleDate = DateValue;
				}
			}
			else
			{
				calDate.Visible = false;
				txtDate.Enabled = true;
				btnDate.Text = ExpandButtonLabel;
			}
		}

		protected void calDate_SelectionChanged(object sender, System.EventArgs e)
		{
			calDate.Visible = false;
			txtDate.Visible = true;
			btnDate.Text = ExpandButtonLabel;
			txtDate.Enabled = true;
			// The picked date is written back through ToShortDateString, the same format DateValue
			// writes, so the DateValue getter can parse it again.
			txtDate.Text = calDate.SelectedDate.ToShortDateString();
			OnSelectionChanged();
		}
		#endregion

		/// <summary>
		/// The calendar always starts hidden; with ApplyDefaultStyle false it keeps the Calendar's
		/// own styling.
		/// </summary>
		protected override void CreateChildControls()
		{
			btnDate.Text = ExpandButtonLabel;
			btnDate.CausesValidation = CausesValidation;
			txtDate.ID = "txtDate";

			calDate.Visible = false;
			if(ApplyDefaultStyle)
			{
				calDate.BackColor = Color.White;
				calDate.BorderColor = Color.FromArgb(10066329);
				calDate.CellPadding = 2;
				calDate.DayNameFormat = System.Web.UI.WebControls.DayNameFormat.Shortest;
				calDate.Font.Name = "Verdana";
				calDate.Font.Size = FontUnit.Parse("8pt");
				calDate.ForeColor = Color.Black;
				calDate.Height = new Unit(150, UnitType.Pixel);
                calDate.Width = new Unit(180, UnitType.Pixel);
				calDate.DayHeaderStyle.BackColor = Color.FromArgb(228, 228, 228);
				calDate.DayHeaderStyle.Font.Size = FontUnit.Parse("7pt");
				calDate.TitleStyle.Font.Bold = true;
				calDate.WeekendDayStyle.BackColor = Color.FromArgb(255, 255, 204);
			}

			// The button and calendar events reach this control only once this has run.
			ConnectEventHandlers();

			pnlCalendar.Controls.Add(calDate);
			// Absolute positioning with z-index 2 lets the calendar float over nearby content;
			// opacity is set through filter, -moz-opacity and opacity for different browsers.
			pnlCalendar.Style["position"] = "absolute";
			pnlCalendar.Style["filter"] = "alpha(opacity=95)";
			pnlCalendar.Style["-moz-opacity"] = ".95";
			pnlCalendar.Style["opacity"] = ".95";
			pnlCalendar.Style["z-index"] = "2";
			pnlCalendar.Style["background-color"] = "White";
			// DisplayBelow moves the panel down 27px; otherwise display inline keeps it on the
			// line beside the button.
			if(this.CalendarPosition == CalendarDisplay.DisplayBelow)
				pnlCalendar.Style["margin-top"] = "27px";
			else
				pnlCalendar.Style["display"] = "inline";

			this.Controls.Add(txtDate);
			this.Controls.Add(pnlCalendar);
			this.Controls.Add(btnDate);

			base.CreateChildControls();
		}

		/// <summary>
		/// Each child is rendered explicitly, so the switch sets the visible order regardless of
		/// the order in Controls. Any other CalendarPosition value renders nothing.
		/// </summary>
		protected override void RenderContents(HtmlTextWriter output)
		{
			switch(CalendarPosition)
			{
				case CalendarDisplay.DisplayRight :
					txtDate.RenderControl(output);
					btnDate.RenderControl(output);
					pnlCalendar.RenderControl(output);
					break;
				case CalendarDisplay.DisplayBelow :
					pnlCalendar.RenderControl(output);
					txtDate.RenderControl(output);
					btnDate.RenderControl(output);
					break;
			}
		}

		/// <summary>
		/// Called from CreateChildControls; each call adds another subscription.
		/// </summary>
		private void ConnectEventHandlers()
		{
			this.btnDate.Click +=new EventHandler(btnDate_Click);
			this.calDate.SelectionChanged +=new EventHandler(calDate_SelectionChanged);
		}
	}
}

/*
 * Bottom toolbar that forwards import, export and paging clicks to a DataTableManage, and shows
 * only the import and export controls that the chosen mode allows. Register must run before any
 * click, because every handler dereferences the manager it stores. Register also applies the
 * mode's visibility once. Import first lets the current PanelControl's table cancel through
 * DoOverrideImport, while export and the four paging buttons call the manager directly.
 */
using System.Windows;
using System.Windows.Controls;
using CalraNor.Views.Common;
using CalraNor.Views.Panels.Controls;

namespace CalraNor.Views.Panels.Tools
{
	/// <summary>
	/// PanelToolButtom.xaml 的交互逻辑
	/// </summary>
	public partial class PanelToolButtom : UserControl
	{
		private DataTableManage manage;
		/// <summary>
		/// These are the mode values for Register; each name says which of import and export stay
		/// visible.
		/// </summary>
		public const int ONLY_EXPORT = 0;
		public const int IMPORT_EXPORT = 1;
		public const int NONE = 2;
		public const int ONLY_IMPORT = 3;
		public const string BUTTON_STYLE = "button";
		public const string IMAGE_STYLE = "image";

		public PanelToolButtom()
		{
			InitializeComponent();
		}

		public void Register(DataTableManage manage, int mode)
		{
			this.manage = manage;

			SetViewTools(mode);
		}

		private void BtnImport_Click(object sender, RoutedEventArgs e)
		{
			PanelControl control = manage.GetControl() as PanelControl;

			// When the manager's control is not a PanelControl, or has no table, no confirmation
			// is asked and the import goes straight ahead.
			if (control != null && control.table != null)
			{
				bool result = control.table.DoOverrideImport();

				if (!result)
				{
					return;
				}
			}

			manage.DoImport();
		}

		private void BtnExport_Click(object sender, RoutedEventArgs e)
		{
			manage.DoExport();
		}

		private void BtnFirstPage_Click(object sender, RoutedEventArgs e)
		{
			manage.DoFirstPage();
		}

		private void BtnLastPage_Click(object sender, RoutedEventArgs e)
		{
			manage.DoLastPage();
		}

		private void BtnNextPage_Click(object sender, RoutedEventArgs e)
		{
			manage.DoNextPage();
		}

		private void BtnFinalPage_Click(object sender, RoutedEventArgs e)
		{
			manage.DoFinalPage();
		}

		private void SetViewTools(int mode)
		{
			// Hidden keeps each control's layout space, so the remaining buttons do not shift.
			// IMPORT_EXPORT and any unlisted value leave every control visible.
			switch (mode)
			{
				case PanelToolButtom.ONLY_EXPORT:
					ImgImport.Visibility = Visibility.Hidden;
					BtnImport.Visibility = Visibility.Hidden;
					break;
				case PanelToolButtom.IMPORT_EXPORT:
					break;
				case PanelToolButtom.NONE:
					ImgImport.Visibility = Visibility.Hidden;
					BtnImport.Visibility = Visibility.Hidden;
					ImgExport.Visibility = Visibility.Hidden;
					BtnExport.Visibility = Visibility.Hidden;
					break;
				case PanelToolButtom.ONLY_IMPORT:
					ImgExport.Visibility = Visibility.Hidden;
					BtnExport.Visibility = Visibility.Hidden;
					break;
			}
		}

		public void ChangeButtonStyle(string mode)
		{
			// Shows either the image form or the button form of the style control; any other
			// string changes nothing.
			switch (mode)
			{
				case PanelToolButtom.BUTTON_STYLE:
					ImgStyleButtom.Visibility = Visibility.Hidden;
					BtnStyleButtom.Visibility = Visibility.Visible;
					break;
				case PanelToolButtom.IMAGE_STYLE:
					ImgStyleButtom.Visibility = Visibility.Visible;
					BtnStyleButtom.Visibility = Visibility.Hidden;
					break;
			}
		}
	}
}

/*
 * Code-behind for this reporter step: it passes its resources to NORRALINResources, then loads its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Brimeto.AuthAPI.View
{
    public partial class ReporterFlowStep2Message : UserControl
	{
		public ReporterFlowStep2Message()
		{
			NORRALINResources.InitialiseResources(Resources);
			InitializeComponent();
		}
	}
}

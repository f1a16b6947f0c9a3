/*
 * Code-behind for the login dialog. It creates a LoginFlowModel as its DataContext and builds a
 * shared StackPanel style whose triggers show only the step panel matching the model's Status. It
 * registers that style, loads the XAML, and then moves the model to the email step.
 */
using System.Windows;
using System.Windows.Controls;

namespace Brimeto.AuthAPI.View
{
    public partial class LoginFlowDialog : UserControl
    {
        public LoginFlowDialog()
        {
			DataContext = new LoginFlowModel();

			NORRALINResources.InitialiseResources(Resources);

			// Step view styles

			var flow_style = new Style(typeof(StackPanel));
			flow_style.Setters.Add(new Setter(HorizontalAlignmentProperty, HorizontalAlignment.Center));
			flow_style.Setters.Add(new Setter(VerticalAlignmentProperty, VerticalAlignment.Center));
			// Panels start collapsed, and only the trigger below makes one visible.
			flow_style.Setters.Add(new Setter(VisibilityProperty, Visibility.Collapsed));

			var flow_vals = new System.Windows.Data.MultiBinding { Converter = new EqualityConverter() };

			flow_vals.Bindings.Add(new System.Windows.Data.Binding(nameof(LoginFlowModel.Status))
			{ Mode = System.Windows.Data.BindingMode.OneWay, UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged });

			// The second value is the panel's own Tag, which EqualityConverter compares with
			// Status; the panel shows when that result is true.
			flow_vals.Bindings.Add(new System.Windows.Data.Binding("Tag") { RelativeSource = System.Windows.Data.RelativeSource.Self });

			var trigger = new DataTrigger { Value = true, Binding = flow_vals };

			trigger.Setters.Add(new Setter(VisibilityProperty, Visibility.Visible));

			flow_style.Triggers.Add(trigger);

			// While LoginFlowStep1Container is visible, keyboard focus within the focus scope is
			// set to that element.
			var trigger_focus = new DataTrigger { Value = true,
				Binding = new System.Windows.Data.Binding(nameof(LoginFlowStep1Container.IsVisible))
				{ ElementName = nameof(LoginFlowStep1Container) }};

			trigger_focus.Setters.Add(new Setter(System.Windows.Input.FocusManager.FocusedElementProperty,
				new System.Windows.Data.Binding() { ElementName = nameof(LoginFlowStep1Container) }));

			flow_style.Triggers.Add(trigger_focus);

			// The style is stored under the key LoginFlowStateStyle before InitializeComponent, so
			// the XAML can find it while loading.
			Resources.Add(nameof(LoginFlowState) + "Style", flow_style);

			// Load XAML

			InitializeComponent();
			// The model starts in Processing, so setting Email after load raises a Status change
			// and reveals the email step.
			Model.Status = LoginFlowState.Email;
		}

		private LoginFlowModel Model => DataContext as LoginFlowModel;
	}
}

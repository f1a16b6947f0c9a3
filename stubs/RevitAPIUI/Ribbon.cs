// Stand-in for Autodesk Revit's RevitAPIUI.dll (not Autodesk's code): ribbon tabs, panels, push buttons and contextual help.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.UI
{
    public class UIControlledApplication
    {
        private readonly List<string> tabNames = new List<string>();
        private readonly Dictionary<string, List<RibbonPanel>> panels = new Dictionary<string, List<RibbonPanel>>();

        public UIControlledApplication() // host side
        {
            TabNames = tabNames.AsReadOnly();
        }

        public IList<string> TabNames { get; } // host side
        public ControlledApplication ControlledApplication { get; } = new ControlledApplication();

        public void CreateRibbonTab(string tabName)
        {
            if (string.IsNullOrEmpty(tabName) || panels.ContainsKey(tabName))
            {
                throw new Exceptions.ArgumentException($"The tab \"{tabName}\" is empty or already exists.");
            }
            tabNames.Add(tabName);
            panels[tabName] = new List<RibbonPanel>();
        }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            List<RibbonPanel> list = PanelsOf(tabName);
            if (string.IsNullOrEmpty(panelName) || list.Any(p => p.Name == panelName))
            {
                throw new Exceptions.ArgumentException($"The panel \"{panelName}\" is empty or already exists in tab \"{tabName}\".");
            }
            var panel = new RibbonPanel(panelName);
            list.Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels(string tabName) => new List<RibbonPanel>(PanelsOf(tabName));

        private List<RibbonPanel> PanelsOf(string tabName)
        {
            if (tabName == null || !panels.TryGetValue(tabName, out List<RibbonPanel> list))
            {
                throw new Exceptions.ArgumentException($"The tab \"{tabName}\" does not exist.");
            }
            return list;
        }
    }

    public class RibbonPanel
    {
        private readonly List<RibbonItem> items = new List<RibbonItem>();

        internal RibbonPanel(string name)
        {
            Name = name;
            Title = name;
        }

        public string Name { get; }
        public string Title { get; set; }

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            if (itemData == null || items.Any(i => i.Name == itemData.Name))
            {
                throw new Exceptions.ArgumentException($"The item \"{itemData?.Name}\" is null or its name is already used in panel \"{Name}\".");
            }
            // Any item data other than PushButtonData fails this cast with InvalidCastException,
            // whereas Revit's AddItem builds the matching item type, such as a pulldown button
            // from PulldownButtonData.
            var button = new PushButton((PushButtonData)itemData);
            items.Add(button);
            return button;
        }

        public IList<RibbonItem> GetItems() => new List<RibbonItem>(items);
    }

    public enum ContextualHelpType
    {
        Url,
        ChmFile,
        ContextId
    }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath)
        {
            HelpType = helpType;
            HelpPath = helpPath;
        }

        public ContextualHelpType HelpType { get; set; }
        public string HelpPath { get; set; }
    }

    public abstract class RibbonItemData
    {
        internal RibbonItemData(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new Exceptions.ArgumentException("The item name is empty.");
            }
            Name = name;
        }

        public string Name { get; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        internal ContextualHelp ContextualHelp { get; private set; }

        public void SetContextualHelp(ContextualHelp contextualHelp) => ContextualHelp = contextualHelp;
    }

    public abstract class ButtonData : RibbonItemData
    {
        internal ButtonData(string name, string text) : base(name)
        {
            Text = text;
        }

        // Images are kept as object, so these types load where WPF is missing (Mono) as long as nobody touches the images.
        internal object LargeImageValue { get; private set; }
        internal object ImageValue { get; private set; }

        public ImageSource LargeImage
        {
            get => (ImageSource)LargeImageValue;
            set => LargeImageValue = value;
        }

        public ImageSource Image
        {
            get => (ImageSource)ImageValue;
            set => ImageValue = value;
        }
    }

    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
        public string AvailabilityClassName { get; set; }
    }

    public abstract class RibbonItem
    {
        private readonly ContextualHelp contextualHelp;

        internal RibbonItem(RibbonItemData data)
        {
            Name = data.Name;
            ItemText = data.Text;
            ToolTip = data.ToolTip;
            contextualHelp = data.ContextualHelp;
        }

        public string Name { get; }
        public string ItemText { get; set; }
        public string ToolTip { get; set; }
        public bool Enabled { get; set; } = true;

        public ContextualHelp GetContextualHelp() => contextualHelp;
    }

    public class RibbonButton : RibbonItem
    {
        private object largeImage, image;

        internal RibbonButton(ButtonData data) : base(data)
        {
            largeImage = data.LargeImageValue;
            image = data.ImageValue;
        }

        public ImageSource LargeImage
        {
            get => (ImageSource)largeImage;
            set => largeImage = value;
        }

        public ImageSource Image
        {
            get => (ImageSource)image;
            set => image = value;
        }
    }

    public class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData data) : base(data)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
            AvailabilityClassName = data.AvailabilityClassName;
        }

        public string AssemblyName { get; }
        public string ClassName { get; }
        public string AvailabilityClassName { get; set; }
    }
}

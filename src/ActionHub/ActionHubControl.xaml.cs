/*
 * A WPF user control that loads saved smell analysis results for one solution into a data grid. It
 * lets the user narrow the grid by status, smell category, project, namespace, type and method,
 * edit each smell's status, and save. Populate reads the results through SmellPersistence, keeps a
 * cloned snapshot, builds the lookup tables behind the cascading combo boxes and rebuilds the
 * grid. Every filter handler reruns the same chain of Select methods over the full _smellsList.
 * Clicking a row sends a FlowDocument describing that smell to the host's callback. Saving
 * compares the edited list with the snapshot by index and persists the differences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using Wellarex.ActionHub.Persistence;
using Wellarex.BE.ArchSmellsNS;
using Wellarex.BE.DesignSmellsNS;
using Wellarex.BE.ImplSmellsNS;
using Wellarex.Utils;
using Microsoft.Win32;

namespace Wellarex.ActionHub {
    public partial class ActionHubControl : UserControl {

        /// <summary>
        /// Signature of the host callback that receives the explanation document built for a
        /// clicked row.
        /// </summary>
        public delegate void DocCallback(FlowDocument doc);
        private delegate void SelectionHandler(object sender, SelectionChangedEventArgs e);
        /// <summary>
        /// Supplied by the host through the constructor; each Show*SmellDoc method hands its
        /// finished FlowDocument to it.
        /// </summary>
        private DocCallback _mainWindowCallback;
        /// <summary>
        /// Passed to every SmellPersistence created here, and also decides in the constructor
        /// whether browsing for a solution is allowed.
        /// </summary>
        private TelemetrySource _telemetrySource;
        private string _solutionName;
        /// <summary>
        /// The list bound to the grid. Edits in the status column are written into these items, and
        /// every filter starts from this full list.
        /// </summary>
        private List<SmellItem> _smellsList;
        private List<string> _projectList;
        /// <summary>
        /// Namespaces keyed by project name, built by PrepareDictionaries to fill the namespace
        /// combo.
        /// </summary>
        private Dictionary<string, List<string>> _nsDictionary;
        /// <summary>
        /// Class names keyed by project name + namespace name joined with no separator; for
        /// example, project "App" and namespace "App.Core" give the key "AppApp.Core".
        /// </summary>
        private Dictionary<string, List<string>> _classDictionary;
        /// <summary>
        /// Method names keyed by project + namespace + class names joined the same way.
        /// </summary>
        private Dictionary<string, List<string>> _methodDictionary;
        /// <summary>
        /// Status text from the first SelectionChanged of a pair raised by the grid's status
        /// editor; null means the next event begins a new pair.
        /// </summary>
        private string _currentComboBoxValue;
        /// <summary>
        /// Set when a status edit is detected and cleared by save; read by the host through
        /// IsSmellDatasetDirty.
        /// </summary>
        private bool _isDatasetDirty;
        /// <summary>
        /// Per-item copies taken at load time, index-aligned with _smellsList, so save can tell
        /// which statuses changed.
        /// </summary>
        private List<SmellItem> _smellsListOriginal;
        /// <summary>
        /// Hides the "Saved." text two seconds after a save.
        /// </summary>
        private DispatcherTimer _dispatcherTimer;

        //Constructor
        public ActionHubControl(DocCallback callback, TelemetrySource telemetrySource, string solutionName) {
            InitializeComponent();
            _mainWindowCallback = callback;
            _telemetrySource = telemetrySource;
            _solutionName = solutionName;
            // With Visual Studio as the telemetry source, the browse button is disabled, so the
            // solution given here is the only one the control can load.
            if(telemetrySource.Equals(TelemetrySource.VisualStudio))
                browseSolution.IsEnabled = false;

            //Initialize save button
            saveStatusText.Visibility = System.Windows.Visibility.Hidden;
            // The timer is only created and wired here; saveButton_Click starts it and the tick
            // handler stops it, so it fires once per save.
            _dispatcherTimer = new DispatcherTimer();
            _dispatcherTimer.Tick += DispatcherTimer_Tick;
            _dispatcherTimer.Interval = new TimeSpan(0, 0, 2);
        }

        //Populate the control
        public void Populate() {
            // With no solution name, nothing is loaded and the controls stay as they are.
            if(string.IsNullOrEmpty(_solutionName)) return;
            SmellPersistence smellPersistence = new SmellPersistence(_telemetrySource);
            _smellsList = smellPersistence.RetrieveAnalysisResults(_solutionName, "", "");
            // An empty result shows a notice but does not stop the method, so the grid and combos
            // are still rebuilt empty and the previous solution's rows are cleared.
            if(_smellsList.Count == 0) {
                Logger.getInstance().log("ActionHub- No analysis result found.");
                MessageBox.Show("Action Hub could not find analysis results corresponding to the chosen file.\nAnalyze the project(s)/solution using Wellarex and then try again.", "Wellarex - Action Hub", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            // The snapshot is rebuilt on every load, including after browsing to a new solution,
            // and keeps the same order as _smellsList because SendUpdatedSmellsStatus pairs the
            // two lists by index.
            _smellsListOriginal = new List<SmellItem>();
            foreach(SmellItem r in _smellsList) {
                _smellsListOriginal.Add((SmellItem)r.Clone());
            }
            PopulateControls();
        }

        //Populate user controls - combo and datagrid
        private void PopulateControls() {
            solutionTextBox.Text = _solutionName;
            // Checking the "all" radios first makes the status and category filters pass every
            // item when the combo resets below refilter the grid.
            allSmellsRadio.IsChecked = true;
            allSmellsStatusRadio.IsChecked = true;
            // The dictionaries must be built before the combos are filled, because the project
            // combo reads _projectList.
            PrepareDictionaries();
            PopulateCombo(_projectList, projectCombo);
            // Child combos get only "All" until a parent selection gives them a key to look up.
            PopulateCombo(new List<string>(), namespaceCombo);
            PopulateCombo(new List<string>(), typeCombo);
            PopulateCombo(new List<string>(), methodCombo);
            PopulateGrid();
        }

        //Populate the datagrid
        private void PopulateGrid() {
            // Clearing the columns first keeps a second Populate, such as after browsing, from
            // adding a duplicate set.
            datagrid.Columns.Clear();
            datagrid.ItemsSource = _smellsList;
            // Binding the grid to the full list shows every smell until one of the filter handlers
            // replaces ItemsSource.
            datagrid.DataContext = this;
            datagrid.AutoGenerateColumns = false;
            datagrid.CanUserAddRows = false;

            Binding bindingName = new Binding("Name");
            DataGridTextColumn textColumnName = new DataGridTextColumn() {Header = "Smell", Binding = bindingName};
            datagrid.Columns.Add(textColumnName);
            textColumnName.IsReadOnly = true;

            Binding bindingStatus = new Binding("Status");
            // TwoWay with PropertyChanged writes a picked status straight into the bound
            // SmellItem, which is what save later compares against the snapshot.
            bindingStatus.Mode = BindingMode.TwoWay;
            bindingStatus.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            DataGridComboBoxColumn comboColumnStatus = new DataGridComboBoxColumn() {Header = "Smell status"};
            // The editor offers exactly these four statuses, the same values the status radio
            // filters test for.
            var itemsSourceList = new List<SmellStatus>() {SmellStatus.Drop, SmellStatus.Identified, SmellStatus.Refactor, SmellStatus.Wrong};
            comboColumnStatus.ItemsSource = itemsSourceList;
            comboColumnStatus.SelectedValueBinding = bindingStatus;
            comboColumnStatus.SelectedItemBinding = bindingStatus;
            comboColumnStatus.IsReadOnly = false;
            datagrid.Columns.Add(comboColumnStatus);

            // The style applies to the ComboBox created while a status cell is edited, so
            // selectionChangedEventHandler sees each selection change in that editor.
            Style elementStyle = new Style();
            elementStyle.TargetType = typeof(ComboBox);
            comboColumnStatus.EditingElementStyle = elementStyle;
            elementStyle.Setters.Add(new EventSetter {Event = Selector.SelectionChangedEvent, Handler = new SelectionChangedEventHandler(selectionChangedEventHandler)});
            // Resetting the pairing state means a new grid never compares against a value left
            // from an earlier one.
            _currentComboBoxValue = null;

            Binding bindingProjectName = new Binding("ProjectName");
            DataGridTextColumn textColumnProjectName = new DataGridTextColumn() {Header = "Project", Binding = bindingProjectName};
            datagrid.Columns.Add(textColumnProjectName);
            textColumnProjectName.IsReadOnly = true;

            Binding bindingNamespaceName = new Binding("NamespaceName");
            DataGridTextColumn textColumnNamespaceName = new DataGridTextColumn() {Header = "Namespace", Binding = bindingNamespaceName};
            datagrid.Columns.Add(textColumnNamespaceName);
            textColumnNamespaceName.IsReadOnly = true;

            Binding bindingClassName = new Binding("ClassName");
            DataGridTextColumn textColumnClassName = new DataGridTextColumn() {Header = "Type", Binding = bindingClassName};
            datagrid.Columns.Add(textColumnClassName);
            textColumnClassName.IsReadOnly = true;

            Binding bindingMethodName = new Binding("MethodName");
            DataGridTextColumn textColumnMethodName =  new DataGridTextColumn() {Header = "Method", Binding = bindingMethodName};
            datagrid.Columns.Add(textColumnMethodName);
            textColumnMethodName.IsReadOnly = true;

            Binding bindingCause = new Binding("Cause");
            // The hidden Cause, Description and GUID columns carry data without showing it.
            DataGridTextColumn textColumnCause = new DataGridTextColumn() {Visibility = System.Windows.Visibility.Hidden, Binding = bindingCause};
            datagrid.Columns.Add(textColumnCause);

            Binding bindingDescription = new Binding("Description");
            DataGridTextColumn textColumnDescription = new DataGridTextColumn() {Visibility = System.Windows.Visibility.Hidden, Binding = bindingDescription};
            datagrid.Columns.Add(textColumnDescription);

            Binding bindingGUID = new Binding("GUID");
            DataGridTextColumn textColumnGUID = new DataGridTextColumn() {Visibility = System.Windows.Visibility.Hidden, Binding = bindingGUID};
            datagrid.Columns.Add(textColumnGUID);
        }

        //Actions to be performed when the datagrid row is clicked
        private void DataGridRow_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            // Picks the row's SmellItem and shows the explanation that matches its smell type;
            // items of any other smell type, or rows with no SmellItem, produce no document.
            DataGridRow vrow = (DataGridRow) sender;
            SmellItem item = null;
            if(vrow != null && vrow.Item != null && vrow.Item is SmellItem)
                item = (SmellItem) vrow.Item;
            else return;
            if(item.SmellType.Equals(SmellType.Arch))
                ShowArchSmellDoc(item);
            else if(item.SmellType.Equals(SmellType.Design))
                ShowDesignSmellDoc(item);
            else if(item.SmellType.Equals(SmellType.Impl))
                ShowImplSmellDoc(item);
        }

        //Show impl smell doc
        private void ShowImplSmellDoc(SmellItem selectedItem) {
            // Builds two paragraphs: the bold smell name with the implementation-smell definition
            // looked up by that name, then the item's own Description in red.
            if(selectedItem != null) {
                string description = ImpSmellConstants.GetSmellDefinition(selectedItem.Name);
                Bold run1A = new Bold(new Run(selectedItem.Name + ": ")) {FontSize = 16};
                Run run1B = new Run(description) {FontSize = 13};
                Run run2B = new Run(selectedItem.Description) {FontSize = 13};
                run2B.Foreground = Brushes.Red;
                Paragraph paragraph1 = new Paragraph();
                paragraph1.Inlines.Add(run1A);
                paragraph1.Inlines.Add(new LineBreak());
                paragraph1.Inlines.Add(run1B);
                Paragraph paragraph2 = new Paragraph();
                paragraph2.Inlines.Add(run2B);
                FlowDocument doc = new FlowDocument();
                doc.Blocks.Add(paragraph1);
                doc.Blocks.Add(paragraph2);
                _mainWindowCallback(doc);
            }
        }

        //Show design smell doc
        private void ShowDesignSmellDoc(SmellItem selectedItem) {
            if(selectedItem != null) {
                // The definition comes from the design-smell table and sits above the item's
                // Cause, so the layout matches the other two Show methods apart from its source.
                string description = SmellConstants.GetSmellDefinition(selectedItem.Name);
                string cause = selectedItem.Cause;
                Bold run1A = new Bold(new Run(selectedItem.Name + ": ")) {FontSize = 16};
                Run run1B = new Run(description) {FontSize = 13};
                Bold run2A = new Bold(new Run("Cause of the smell: ")) {FontSize = 14};
                Run run2B = new Run(cause) {FontSize = 13};
                Paragraph paragraph1 = new Paragraph();
                paragraph1.Inlines.Add(run1A);
                paragraph1.Inlines.Add(new LineBreak());
                paragraph1.Inlines.Add(run1B);
                Paragraph paragraph2 = new Paragraph();
                paragraph2.Inlines.Add(run2A);
                paragraph2.Inlines.Add(new LineBreak());
                paragraph2.Inlines.Add(run2B);
                FlowDocument doc = new FlowDocument();
                doc.Blocks.Add(paragraph1);
                doc.Blocks.Add(paragraph2);
                _mainWindowCallback(doc);
            }
        }

        //Show architecture smell doc
        private void ShowArchSmellDoc(SmellItem selectedItem) {
            if(selectedItem != null) {
                // An architecture smell gets a third paragraph listing the ResponsibleClasses
                // string in red after a fixed lead-in sentence.
                string description = ArchSmellConstants.getSmellDefinition(selectedItem.Name);
                string cause = selectedItem.Cause;
                Bold run1A = new Bold(new Run(selectedItem.Name + ": ")) {FontSize = 16};
                Run run1B = new Run(description) {FontSize = 13};
                Bold run2A = new Bold(new Run("Cause of the smell: ")) {FontSize = 14};
                Run run2B = new Run(cause) {FontSize = 13};
                Bold run3A = new Bold(new Run("Responsible classes: ")) {FontSize = 14};
                Run run3B = new Run("The following classes are largely responsible for this architecture smell: ") {FontSize = 13};
                Run run3C = new Run(selectedItem.ResponsibleClasses) {FontSize = 13};
                run3C.Foreground = Brushes.Red;
                Paragraph paragraph1 = new Paragraph();
                paragraph1.Inlines.Add(run1A);
                paragraph1.Inlines.Add(new LineBreak());
                paragraph1.Inlines.Add(run1B);
                Paragraph paragraph2 = new Paragraph();
                paragraph2.Inlines.Add(run2A);
                paragraph2.Inlines.Add(new LineBreak());
                paragraph2.Inlines.Add(run2B);
                Paragraph paragraph3 = new Paragraph();
                paragraph3.Inlines.Add(run3A);
                paragraph3.Inlines.Add(new LineBreak());
                paragraph3.Inlines.Add(run3B);
                paragraph3.Inlines.Add(run3C);
                FlowDocument doc = new FlowDocument();
                doc.Blocks.Add(paragraph1);
                doc.Blocks.Add(paragraph2);
                doc.Blocks.Add(paragraph3);
                _mainWindowCallback(doc);
            }
        }

        //To detect changes in the datagrid cell
        private void selectionChangedEventHandler(object sender, SelectionChangedEventArgs e) {
            // Events with no selected value are ignored and do not advance the pairing.
            if(((ComboBox)e.Source).SelectedValue == null) return;
            var newValue = ((ComboBox)e.Source).SelectedValue.ToString();
            // Events are handled in pairs: the first stores its value, and the second compares
            // against it and clears the store. For example, Identified and then Refactor sets the
            // dirty flag, while Identified twice leaves it as it was.
            if(_currentComboBoxValue == null) {
                _currentComboBoxValue = newValue;
                return;
            }
            if(!_currentComboBoxValue.Equals(newValue)) _isDatasetDirty = true;
            _currentComboBoxValue = null;
        }

        //Add the list items to one of the combo boxes
        private void PopulateCombo(List<String> list, ComboBox comboBox) {
            // "All" is always entry zero, so every combo has an item meaning "no filter" even when
            // the list is empty.
            comboBox.Items.Clear();
            comboBox.Items.Add("All");
            foreach(string o in list) {
                comboBox.Items.Add(o);
            }
            // Setting the index raises the combo's SelectionChanged handler, which refilters the
            // grid and cascades to the combos below it.
            comboBox.SelectedIndex = 0;
        }

        //Prepare dictionaries for project, namespace, class, and method
        private void PrepareDictionaries() {
            // Rebuilt from scratch so a newly loaded solution does not keep entries from the
            // previous one.
            _projectList = new List<string>();
            _nsDictionary = new Dictionary<string, List<string>>();
            _classDictionary = new Dictionary<string, List<string>>();
            _methodDictionary = new Dictionary<string, List<string>>();
            foreach(SmellItem s in _smellsList) {
                // Each level needs all the levels above it. An item with no project is skipped
                // entirely, and one with a project but no namespace adds only the project. The
                // deeper keys are built from the same names joined in order.
                if(string.IsNullOrEmpty(s.ProjectName)) continue;
                if(!_projectList.Contains(s.ProjectName))
                    _projectList.Add(s.ProjectName);
                if(string.IsNullOrEmpty(s.NamespaceName)) continue;
                AddItemInDictionary(s.ProjectName, s.NamespaceName, _nsDictionary);
                if(string.IsNullOrEmpty(s.ClassName)) continue;
                AddItemInDictionary(s.ProjectName + s.NamespaceName, s.ClassName, _classDictionary);
                if(string.IsNullOrEmpty(s.MethodName)) continue;
                AddItemInDictionary(s.ProjectName + s.NamespaceName + s.ClassName, s.MethodName, _methodDictionary);
            }
        }

        //Add item to the given dictionary
        private void AddItemInDictionary(string key, string value, Dictionary<String, List<String>> dictionary) {
            // Values keep first-seen order with no duplicates, and a new key starts a one-item
            // list.
            if(dictionary.ContainsKey(key)) {
                List<string> aValue = dictionary[key];
                if(!aValue.Contains(value)) {
                    aValue.Add(value);
                }
            }
            else {
                List<string> aValue = new List<string>();
                aValue.Add(value);
                dictionary[key] = aValue;
            }
        }

        //Browse solution
        private void browseSolution_Click(object sender, RoutedEventArgs e) {
            // Choosing a file replaces the solution name and reloads everything through Populate;
            // cancelling leaves the current data untouched.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = ".sln";
            dlg.Filter = "Visual Studio Solutions (.sln)|*.sln|All Files (*.*)|*.*";
            bool? result = dlg.ShowDialog();
            if(result == true) { 
                _solutionName = dlg.FileName;
                Populate();
            }
        }

        //Update datagrid based on smells
        private void smellsCategoryRadio_Click(object sender, RoutedEventArgs e) {
            // Filters apply in a fixed order (status, category, project, namespace, type, method),
            // each one narrowing the output of the one before it.
            datagrid.ItemsSource = SelectSmellsBasedOnMethod(SelectSmellsBasedOnClass(SelectSmellsBasedOnNs(SelectSmellsBasedOnProject(SelectSmellsBasedOnSmellType(SelectSmellsBasedOnStatus(_smellsList))))));
            if(allSmellsRadio.IsChecked == true) {
                typeCombo.IsEnabled = true;
                methodCombo.IsEnabled = true;
            }
            else if(archSmellsRadio.IsChecked == true) {
                // Architecture smells are filtered only down to namespace, so the type and method
                // combos are reset to "All" and locked. Resetting their indexes raises their
                // handlers, which refilter the grid again.
                typeCombo.SelectedIndex = 0;
                methodCombo.SelectedIndex = 0;
                typeCombo.IsEnabled = false;
                methodCombo.IsEnabled = false;
            }
            else if(designSmellsRadio.IsChecked == true) {
                // Design smells stop at type level, so only the method combo is reset and locked.
                methodCombo.SelectedIndex = 0;
                typeCombo.IsEnabled = true;
                methodCombo.IsEnabled = false;
            }
            else if(implSmellsRadio.IsChecked == true) {
                typeCombo.IsEnabled = true;
                methodCombo.IsEnabled = true;
            }
        }

        //Select the smell based on smell type
        private List<SmellItem> SelectSmellsBasedOnSmellType(List<SmellItem> list) {
            // Only one category radio can be checked; when none of these three is, the "all" radio
            // is on and the list is returned unchanged.
            if(archSmellsRadio.IsChecked == true)
                return (from x in list where x.SmellType.Equals(SmellType.Arch) select x).ToList();
            if(designSmellsRadio.IsChecked == true)
                return (from x in list where x.SmellType.Equals(SmellType.Design) select x).ToList();
            if(implSmellsRadio.IsChecked == true)
                return (from x in list where x.SmellType.Equals(SmellType.Impl) select x).ToList();
            return list;
        }

        //Update datagrid based on smell status
        private void smellsStatusRadio_Click(object sender, RoutedEventArgs e) {
            // A status change reruns the whole chain, so the current category and combo selections
            // still apply.
            datagrid.ItemsSource = SelectSmellsBasedOnMethod(SelectSmellsBasedOnClass(SelectSmellsBasedOnNs(SelectSmellsBasedOnProject(SelectSmellsBasedOnSmellType(SelectSmellsBasedOnStatus(_smellsList))))));
        }

        //Select the smell based on smell status
        private List<SmellItem> SelectSmellsBasedOnStatus(List<SmellItem> list) {
            // When none of these four status radios is checked, the list passes through unchanged.
            if(identifiedSmellsStatusRadio.IsChecked == true)
                return (from x in list where x.Status.Equals(SmellStatus.Identified) select x).ToList();
            if(dropSmellsStatusRadio.IsChecked == true)
                return (from x in list where x.Status.Equals(SmellStatus.Drop) select x).ToList();
            if(wrongSmellsStatusRadio.IsChecked == true)
                return (from x in list where x.Status.Equals(SmellStatus.Wrong) select x).ToList();
            if(refactorSmellsStatusRadio.IsChecked == true)
                return (from x in list where x.Status.Equals(SmellStatus.Refactor) select x).ToList();
            return list;
        }

        //Update datagrid based on the project selected
        private void projectCombo_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Only the filters up to project apply here, because the namespace, type and method
            // combos are reset below and their own handlers then refilter the grid.
            datagrid.ItemsSource = SelectSmellsBasedOnProject(SelectSmellsBasedOnSmellType(SelectSmellsBasedOnStatus(_smellsList)));
            if(projectCombo.SelectedItem == null) return;
            // Selecting "All" looks up the key "All", which normally has no entry, so the
            // namespace combo falls back to "All" alone.
            PopulateCombo(_nsDictionary, projectCombo.SelectedItem.ToString(), namespaceCombo);
            PopulateCombo(_classDictionary, null, typeCombo);
            PopulateCombo(_methodDictionary, null, methodCombo);
        }

        //Populate one of the combo boxes
        private void PopulateCombo(Dictionary<string, List<string>> dictionary, string key, ComboBox comboBox) {
            // Both a null key and a key with no entry leave the combo holding only "All".
            if(string.IsNullOrEmpty(key)) {
                PopulateCombo(new List<string>(), comboBox);
                return;
            }
            if(dictionary.ContainsKey(key))
                PopulateCombo(dictionary[key], comboBox);
            else
                PopulateCombo(new List<string>(), comboBox);
        }

        //Select the smell based on project
        private List<SmellItem> SelectSmellsBasedOnProject(List<SmellItem> list) {
            // A null selection or "All" leaves the list as is; otherwise items are kept whose
            // ProjectName equals the selected string.
            if(projectCombo.SelectedItem == null) return list;
            if(projectCombo.SelectedItem.Equals("All")) return list;
            return (from x in list
                where x.ProjectName.Equals(projectCombo.SelectedItem)
                select x).ToList<SmellItem>();
        }

        //Select the smell based on namespace
        private List<SmellItem> SelectSmellsBasedOnNs(List<SmellItem> list) {
            // The namespace filter compares NamespaceName with the selected combo item in the same
            // way as the project filter.
            if(namespaceCombo.SelectedItem == null) return list;
            if(namespaceCombo.SelectedItem.Equals("All")) return list;
            return (from x in list
                where x.NamespaceName.Equals(namespaceCombo.SelectedItem)
                select x).ToList<SmellItem>();
        }

        //Select the smell based on class type
        private List<SmellItem> SelectSmellsBasedOnClass(List<SmellItem> list) {
            // The type filter compares ClassName with the selected item in the same way.
            if(typeCombo.SelectedItem == null) return list;
            if(typeCombo.SelectedItem.Equals("All")) return list;
            return (from x in list
                where x.ClassName.Equals(typeCombo.SelectedItem)
                select x).ToList<SmellItem>();
        }

        //Select the smell based on method
        private List<SmellItem> SelectSmellsBasedOnMethod(List<SmellItem> list) {
            // The method filter compares MethodName with the selected item in the same way.
            if(methodCombo.SelectedItem == null) return list;
            if(methodCombo.SelectedItem.Equals("All")) return list;
            return (from x in list
                where x.MethodName.Equals(methodCombo.SelectedItem)
                select x).ToList<SmellItem>();
        }

        //Update datagrid based on the namespace selected
        private void namespaceCombo_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Applies the filters up to namespace and refills the type combo for the chosen
            // project and namespace.
            datagrid.ItemsSource = SelectSmellsBasedOnNs(SelectSmellsBasedOnProject(SelectSmellsBasedOnSmellType(SelectSmellsBasedOnStatus(_smellsList))));
            if(projectCombo.SelectedItem == null || namespaceCombo.SelectedItem == null) return;
            // The key joins both selections with no separator, matching PrepareDictionaries. If
            // either combo shows "All", the key is usually missing and the type combo holds only
            // "All".
            PopulateCombo(_classDictionary, projectCombo.SelectedItem.ToString() + namespaceCombo.SelectedItem.ToString(), typeCombo);
            // The method combo is reset to "All" because its list depends on a type that has not
            // been chosen yet.
            PopulateCombo(_methodDictionary, null, methodCombo);
        }

        //Update datagrid based on the type selected
        private void typeCombo_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Filters up to type and refills the method combo using the three-part key.
            datagrid.ItemsSource = SelectSmellsBasedOnClass(SelectSmellsBasedOnNs(SelectSmellsBasedOnProject(SelectSmellsBasedOnSmellType(SelectSmellsBasedOnStatus(_smellsList)))));
            if(projectCombo.SelectedItem == null || namespaceCombo.SelectedItem == null || typeCombo.SelectedItem == null) return;
            // The three joined names must match the method key built by PrepareDictionaries
            // exactly, or the combo holds only "All".
            PopulateCombo(_methodDictionary, projectCombo.SelectedItem.ToString() + namespaceCombo.SelectedItem.ToString() + typeCombo.SelectedItem.ToString(), methodCombo);
        }

        //Update datagrid based on the method selected
        private void methodCombo_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // The method combo is the last level, so it applies the full chain and refills
            // nothing.
            datagrid.ItemsSource = SelectSmellsBasedOnMethod(SelectSmellsBasedOnClass(SelectSmellsBasedOnNs(SelectSmellsBasedOnProject(SelectSmellsBasedOnSmellType(SelectSmellsBasedOnStatus(_smellsList))))));
        }

        //Save smells
        private void saveButton_Click(object sender, RoutedEventArgs e) {
            //Show the saving state - UI
            saveButton.IsEnabled = false;
            // The button stays disabled until the persistence calls below return.
            saveStatusText.Text = "Saving...";
            saveStatusText.Visibility = System.Windows.Visibility.Visible;

            // A fresh SmellPersistence is given both lists so it can mark which projects changed
            // before the full list is written for the solution.
            SmellPersistence smellPersistence = new SmellPersistence(_telemetrySource);
            smellPersistence.SetDirtyProjects(_smellsListOriginal, _smellsList);
            smellPersistence.UpdateAnalysisResults(_smellsList, _solutionName, "");
            // Changed statuses are sent one by one after the bulk update, each with the item's
            // original state and its new status.
            SendUpdatedSmellsStatus(smellPersistence, _smellsListOriginal, _smellsList, _solutionName);
            // Clearing the flag makes IsSmellDatasetDirty report false until the next detected
            // edit.
            _isDatasetDirty = false;

            //Show the saved state - UI
            saveStatusText.Text = "Saved.";
            // The tick handler hides "Saved." two seconds later.
            _dispatcherTimer.Start();
            saveButton.IsEnabled = true;
        }

        //Timer to remove in few seconds after the smell status is saved
        private void DispatcherTimer_Tick(object sender, EventArgs e) {
            // Stopping the timer inside its own tick makes it fire only once per save.
            saveStatusText.Visibility = System.Windows.Visibility.Hidden;
            _dispatcherTimer.Stop();
        }

        //Send the updated smell status
        private void SendUpdatedSmellsStatus(SmellPersistence smellPersistence, List<SmellItem> smellsListOriginal, List<SmellItem> smellsList, string solutionName) {
            // The two lists must have the same length and order, which Populate guarantees by
            // cloning item by item. Only indices whose Status differs are sent.
            for(int i = 0; i < smellsList.Count; i++)
                if(!smellsList[i].Status.Equals(smellsListOriginal[i].Status))
                    smellPersistence.UpdateSmellStatus(smellsListOriginal[i], smellsList[i].Status, solutionName);
        }

        //To check if the smell dataset is dirty
        public bool IsSmellDatasetDirty() {
            // Lets the host ask whether unsaved status edits exist.
            return _isDatasetDirty;
        }

        //Call the save button click to save the data
        public void SaveSmellInfo() { saveButton_Click(this, new RoutedEventArgs()); }
    }
}

/*
 * Defines the shared template-editor contract implementation and the selected-item model. Callers
 * reach the editor only through explicit ITemplateEditorController members, which forward to
 * protected abstract methods a platform subclass implements. TryOpenTemplate and TryCloseTemplate
 * both require EnsureFileSaved to succeed before continuing, and SelectedTemplateItem turns raw
 * shape tags into a display type string.
 */
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using MileNor.Core;

namespace MileNor.Playbook.Core.Controllers
{
    /// <summary>
    /// Explicit interface members hide the operations from the class's public surface while
    /// subclasses supply them as protected overrides.
    /// </summary>
    public abstract class TemplateEditorController : ITemplateEditorController
    {
        #region Attributes

        #endregion Attributes

        #region Events

        /// <summary>
        /// Backing delegate for the interface event, raised only through RaiseSelectionChanged.
        /// </summary>
        private event EventHandler _selectionChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Null when nothing recognizable is selected; the interface property returns it as is.
        /// </summary>
        protected abstract ISelectedTemplateItem SelectedItem { get; }

        #endregion Properties

        #region Constructor

        #endregion Constructor

        #region Methods

        #region Interface Methods

        /// <summary>
        /// Subscriptions through the interface are stored in the private delegate.
        /// </summary>
        event EventHandler ITemplateEditorController.SelectionChanged
        {
            add
            {
                _selectionChanged += value;
            }

            remove
            {
                _selectionChanged -= value;
            }
        }

        ISelectedTemplateItem ITemplateEditorController.SelectedItem => SelectedItem;

        void ITemplateEditorController.AddTemplateItems(int groupNo, List<TemplateItem> itemsToAdd)
        {
            AddTemplateItems(groupNo, itemsToAdd);
        }
        
        /// <summary>
        /// Closing a template means closing the current file and opening a new empty one; when that
        /// succeeds and a UI controller is registered, the playbook is shown.
        /// </summary>
        bool ITemplateEditorController.TryCloseTemplate()
        {
            var result = EnsureFileSaved(openNew: true);
            if (result)
            {
                if (ServiceRegistry.TryGet<IPlaybookUIController>(out var uiController))
                {
                    uiController.ShowPlaybook();
                }
            }
            return result;
        }
                
        /// <summary>
        /// Opens a template only if the current file was saved, discarded or absent; a cancel
        /// returns false without opening.
        /// </summary>
        bool ITemplateEditorController.TryOpenTemplate(ITemplateItem templateItem)
        {
            bool success = false;

            // Make sure the file is saved or handled before opening a new file
            if (EnsureFileSaved(openNew: false))
            {
                success = OpenTemplateFile(templateItem);
            }

            return success;
        }

        /// <summary>
        /// The controller itself is the sender and no extra data is passed.
        /// </summary>
        void ITemplateEditorController.RaiseSelectionChanged()
        {
            _selectionChanged?.Invoke(this, EventArgs.Empty);
        }

        void ITemplateEditorController.ApplyGroupNo(int groupNo)
        {
            ApplyGroupNo(groupNo);
        }

        #endregion Interface Methods

        #region Helper Methods

        /// <summary>
        /// Returns false when the user cancels; openNew requests a new empty file after closing.
        /// </summary>
        protected abstract bool EnsureFileSaved(bool openNew);

        protected abstract bool OpenTemplateFile(ITemplateItem templateItem);

        protected abstract void AddTemplateItems(int groupNo, List<TemplateItem> itemsToAdd);

        protected abstract void ApplyGroupNo(int groupNo);

        #endregion Helper Methods

        #endregion Methods
    }

    /// <summary>
    /// Holds the values read from a selected shape and builds the display type once in the
    /// constructor.
    /// </summary>
    public abstract class SelectedTemplateItem : ISelectedTemplateItem
    {
        private readonly string _shapeName;
        private readonly string _templateItemType;
        private readonly int _groupNo;
        private readonly string _templateLibrary;
        private readonly string _templateFile;
        private readonly string _columnSet;

        /// <summary>
        /// Display text built from the item type, template file and column set.
        /// </summary>
        private readonly string _templateType;

        protected SelectedTemplateItem(string shapeName, string templateItemType, int groupNo, string templateLibrary, string templateFile, string columnSet)
        {
            _shapeName = shapeName;
            _templateItemType = templateItemType;
            _groupNo = groupNo;
            _templateLibrary = templateLibrary;
            _templateFile = templateFile;
            _columnSet = columnSet;

            // For Count and Title items the display type is the item type itself.
            switch (_templateItemType)
            {
                case "Count":
                case "Title":
                    _templateType = _templateItemType;
                    break;
                case "Drawing":
                    if (string.IsNullOrEmpty(_templateFile))
                        _templateType = _templateItemType;
                    else
                        _templateType = $"Template - {Path.GetFileNameWithoutExtension(templateFile)}";
                    break;
                // A column item's type loses a leading column-set prefix: type "CostTotal" with
                // column set "Cost" gives "Total - Cost".
                default:
                    string templateItemType2 = _templateItemType;
                    if (_templateItemType.StartsWith(columnSet))
                        templateItemType2 = _templateItemType.Substring(columnSet.Length);
                    _templateType = $"{templateItemType2} - {columnSet}";
                    break;
            }
        }

        string ISelectedTemplateItem.ShapeName => _shapeName;

        string ISelectedTemplateItem.TemplateType => _templateType;

        /// <summary>
        /// Always has a value; -1 here means the shape's group tag was missing or not numeric.
        /// </summary>
        int? ISelectedTemplateItem.GroupNo => _groupNo;

    }
}

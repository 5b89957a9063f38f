 /*
  * Code-behind for a rich text editor whose toolbar toggles send WPF editing commands to the
  * RichTextBox named TextBox. Every selection change re-reads the formatting at the selection and
  * sets each toggle's IsChecked, so the buttons mirror the text under the caret. Text edits go
  * through OnTextHasChanged. It refreshes IsDocumentEmpty, which the XAML binds to the watermark's
  * visibility, then raises the TextHasChanged delegate event and the bubbling DocumentModified
  * routed event. Assigning Document detaches that handler during the swap, so loading content
  * raises neither event.
  */
 using System.Linq;
 using System.Windows;
 using System.Windows.Controls;
 using System.Windows.Controls.Primitives;
 using System.Windows.Documents;
 using System.Windows.Input;
 using DRATELIO.DataManagement.Class;
 using DRATELIO.ObviNor.Class;
 using DRATELIO.TranslationLib;

 namespace DRATELIO.ObviNor.ContentControls.Editor
 {
     public partial class RichTextEditor
     {
         #region Custom Events

         /// <summary>
         /// Wraps the routed DocumentModified event so handlers can attach in XAML or code; the
         /// event bubbles up the element tree from the editor.
         /// </summary>
         public event RoutedEventHandler DocumentModified
         {
             add => AddHandler(DocumentModifiedEvent, value);
             remove => RemoveHandler(DocumentModifiedEvent, value);
         }

         #endregion Custom Events

         #region Dependency Properties

         /// <summary>
         /// Registered without metadata, so only the CLR setter below pushes a new document into
         /// TextBox; WPF bindings and styles call SetValue directly and would skip that work.
         /// </summary>
         public static readonly DependencyProperty DocumentProperty = DependencyProperty.Register("Document", typeof(FlowDocument), typeof(RichTextEditor));

         /// <summary>
         /// Only this control sets this value, after a document swap or a text edit; it drives the
         /// watermark's visibility.
         /// </summary>
         public static readonly DependencyProperty IsDocumentEmptyProperty =
             DependencyProperty.Register("IsDocumentEmpty", typeof(bool), typeof(RichTextEditor));

         public static readonly DependencyProperty IsDocumentModifiedProperty =
             DependencyProperty.Register("IsDocumentModified", typeof(bool), typeof(RichTextEditor));

         public static readonly RoutedEvent DocumentModifiedEvent =
             EventManager.RegisterRoutedEvent("DocumentModified", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RichTextEditor));

         #endregion Dependency Properties

         #region Properties

         public FlowDocument Document
         {
             get => (FlowDocument)GetValue(DocumentProperty);
             set
             {
                 // Remove handler to avoid update of IsModified property here -> Even if document is empty there is an update
                 TextBox.TextChanged -= OnTextHasChanged;

                 // Set document
                 TextBox.Document = value;
                 SetValue(DocumentProperty, value);
                 // Re-evaluated here because the detached handler does not fire for the swap
                 // itself; without this the watermark would keep the previous document's state.
                 IsDocumentEmpty = Document.IsEmpty();

                 // Add handler again
                 TextBox.TextChanged += OnTextHasChanged;
             }
         }

         public bool IsDocumentModified
         {
             get => (bool)GetValue(IsDocumentModifiedProperty);
             set => SetValue(IsDocumentModifiedProperty, value);
         }

         public bool IsDocumentEmpty
         {
             get => (bool)GetValue(IsDocumentEmptyProperty);
             private set => SetValue(IsDocumentEmptyProperty, value);
         }

         #endregion Properties

         #region Events

         public delegate void TextHasChangedDelegate(object sender, TextChangedEventArgs e);

         public event TextHasChangedDelegate TextHasChanged;

         #endregion Events

         #region Constructors

         public RichTextEditor()
         {
             InitializeComponent();
         }

         #endregion Constructors

         #region Methods

         /// <inheritdoc />
         public override void OnApplyTemplate()
         {
             base.OnApplyTemplate();

             Watermark.Text = LanguageReader.Instance.GetString(StringIDEnum.RateOrderByProfessional_WebBrowserWatermarkText);
         }

         /// <summary>
         /// Rebuilds the tooltip from the button's routed command each time a tooltip opens; the
         /// cast throws if the sender is not an IconButton.
         /// </summary>
         private void IconButtonToolTipEventHandler(object sender, ToolTipEventArgs e)
         {
             ((IconButton)sender).ToolTip = LanguageReader.Instance.GetCommandToolTip(((IconButton)sender).Command as RoutedCommand);
         }

         /// <summary>
         /// Recomputes all nine toggles on every caret or selection move; each button is set
         /// independently of the others.
         /// </summary>
         private void TextBox_OnSelectionChanged(object sender, RoutedEventArgs e)
         {
             // ------------------------------------------------------------
             // Update format selection
             // ------------------------------------------------------------
             UpdateItemCheckedState(_btnBold, TextElement.FontWeightProperty, FontWeights.Bold);
             UpdateItemCheckedState(_btnItalic, TextElement.FontStyleProperty, FontStyles.Italic);
             UpdateItemCheckedState(_btnUnderline, Inline.TextDecorationsProperty, TextDecorations.Underline);

             // ------------------------------------------------------------
             // Update alignment selection
             // ------------------------------------------------------------
             UpdateItemCheckedState(_btnAlignLeft, Block.TextAlignmentProperty, TextAlignment.Left);
             UpdateItemCheckedState(_btnAlignCenter, Block.TextAlignmentProperty, TextAlignment.Center);
             UpdateItemCheckedState(_btnAlignRight, Block.TextAlignmentProperty, TextAlignment.Right);
             UpdateItemCheckedState(_btnAlignJustify, Block.TextAlignmentProperty, TextAlignment.Justify);

             // ------------------------------------------------------------
             // Update list selection
             // ------------------------------------------------------------
             UpdateSelectionListType();
         }

         /// <summary>
         ///     Internal handler which updates the IsDocumentEmpty property and notifies all registered handlers.
         /// </summary>
         /// <param name="sender">The sender.</param>
         /// <param name="args">The <see cref="TextChangedEventArgs" /> instance containing the event data.</param>
         protected virtual void OnTextHasChanged(object sender, TextChangedEventArgs args)
         {
             // Recomputed on every edit so the watermark tracks the current content rather than
             // the content at load time.
             IsDocumentEmpty = Document.IsEmpty();

             // The CLR event passes on the original TextChangedEventArgs, while the routed event
             // carries no change details.
             TextHasChanged?.Invoke(sender, args);
             RaiseEvent(new RoutedEventArgs(DocumentModifiedEvent));
         }

         private void UpdateItemCheckedState(ToggleButton button, DependencyProperty formattingProperty, object expectedValue)
         {
             // GetPropertyValue returns DependencyProperty.UnsetValue when the selection mixes
             // values, for example half bold and half normal text, which leaves the button
             // unchecked.
             var currentValue = TextBox?.Selection.GetPropertyValue(formattingProperty);

             // Since there are multiple types of decorations for the text we need to handle this separately
             if (formattingProperty == Inline.TextDecorationsProperty)
             {
                 // Decorations come back as a collection. For a mixed selection, UnsetValue fails
                 // the cast, becomes an empty collection, and FirstOrDefault yields null, so
                 // Underline ends up unchecked. The expectedValue argument is not consulted on
                 // this path.
                 var currentDecorationsValue = TextBox?.Selection.GetPropertyValue(Inline.TextDecorationsProperty) as TextDecorationCollection ?? new TextDecorationCollection();
                 currentValue = currentDecorationsValue.FirstOrDefault(d => d.Location == TextDecorationLocation.Underline);

                 button.IsChecked = currentValue != null && currentValue != DependencyProperty.UnsetValue;
             } else
             {
                 // Equals compares the boxed value with the expected one, so for the Bold toggle a
                 // SemiBold selection leaves the button off.
                 button.IsChecked = currentValue != null && currentValue != DependencyProperty.UnsetValue && currentValue.Equals(expectedValue);
             }
         }

         private void UpdateSelectionListType()
         {
             // A list button can only be checked when both ends of the selection lie in paragraphs
             // that are direct children of list items belonging to the same List.
             var selectionStartItem = TextBox.Selection.Start.Paragraph;
             var selectionEndItem = TextBox.Selection.End.Paragraph;
             if (selectionStartItem != null && selectionEndItem != null && selectionStartItem.Parent is ListItem && selectionEndItem.Parent is ListItem && ((ListItem)selectionStartItem.Parent).List == ((ListItem)selectionEndItem.Parent).List)
             {
                 // Only Disc and Decimal markers change a button; any other marker style, or a
                 // null List, leaves both toggles as they were.
                 switch (((ListItem)selectionStartItem.Parent).List?.MarkerStyle)
                 {
                     case TextMarkerStyle.Disc:
                         _btnBullets.IsChecked = true;
                         _btnNumbers.IsChecked = false;
                         break;
                     case TextMarkerStyle.Decimal:
                         _btnNumbers.IsChecked = true;
                         _btnBullets.IsChecked = false;
                         break;
                 }
             } else
             {
                 _btnBullets.IsChecked = false;
                 _btnNumbers.IsChecked = false;
             }
         }

         #endregion Methods
     }
 }

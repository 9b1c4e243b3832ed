/*
 * Builds the view of a modal dialog for importing subjects from a file, and every value it shows
 * or edits belongs to members of ImportSubjectsDialogBase. The dialog opens on ShowDialog. While
 * ShowContent is true, its body shows an options panel (CSV separator or Excel sheet, header row,
 * date format), five selects that map file columns to subject fields, and a table of Subjects as a
 * preview. Each input is two-way bound, so a change writes the base member and re-renders this
 * component, which then rebuilds the preview from the new state. The Cancel and import buttons
 * call Cancel and SaveChanges, and import is clickable only while CanSave is true.
 */
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Utilities;
using Valdatix.Companion.Translations;

namespace Valdatix.Companion.BlazorLibrary.Dialogs
{
    /// <summary>
    /// Holds no state of its own: every field, flag and handler the markup reads comes from
    /// ImportSubjectsDialogBase, so changes to behaviour belong there and this class only lays out
    /// the view.
    /// </summary>
    public class ImportSubjectsDialog : ImportSubjectsDialogBase
    {
        /// <summary>
        /// Blazor calls this whenever the component renders; it rebuilds the whole frame tree, and
        /// the renderer diffs it against the previous one. Every Open call needs its matching Close
        /// in the same fragment. The integer given to each call is a sequence number tied to that
        /// call's place in the code, so it must stay fixed per call site for the diff to match
        /// frames across renders.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // CanBeClosed is passed false so MatDialog does not dismiss itself. Whether the dialog
            // is shown follows ShowDialog, which the IsOpenChanged callback or base-class code can
            // change.
            __builder.OpenComponent<global::MatBlazor.MatDialog>(0);
            __builder.AddAttribute(1, "CanBeClosed", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
            // IsOpen is read from ShowDialog on every render, so setting ShowDialog and
            // re-rendering is what opens or closes the dialog.
            __builder.AddAttribute(2, "IsOpen", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(ShowDialog));
            // IsOpenChanged copies the dialog's open state back into ShowDialog, which keeps the
            // base member in step if MatDialog reports a change. The current ShowDialog value is
            // passed only so the callback's type can be inferred.
            __builder.AddAttribute(3, "IsOpenChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<bool>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ShowDialog = __value, ShowDialog))));
            // ChildContent fragments like this one do not run here: each is a delegate that the
            // child component invokes when it renders, which is why every nested lambda takes its
            // own builder (__builder2, __builder3 and so on).
            __builder.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<global::MatBlazor.MatDialogTitle>(5);
                __builder2.AddAttribute(6, "Style", "margin-left: 12px; padding-left: 0; min-width: 900px;");
                __builder2.AddAttribute(7, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddContent(8, Strings.ImportSubjectsView_Header);
                }));
                __builder2.CloseComponent();
                // Markup strings of this kind carry only the whitespace between elements; they add
                // spacing and no visible content.
                __builder2.AddMarkupContent(9, "\r\n    ");
                __builder2.OpenComponent<global::MatBlazor.MatDialogContent>(10);
                __builder2.AddAttribute(11, "Style", "margin-left: 12px; margin-right: 12px; padding-left: 0; padding-right: 0; min-height: 550px; max-width: 970px;");
                __builder2.AddAttribute(12, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    // While ShowContent is false the body is empty, so the dialog shows just its
                    // title and the buttons; nothing inside reads Sheets, Headers or Subjects
                    // until this turns true.
                    if (ShowContent)
                    {
                        __builder3.OpenComponent<global::MatBlazor.MatAccordion>(13);
                        __builder3.AddAttribute(14, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.OpenComponent<global::MatBlazor.MatExpansionPanel>(15);
                            // Expanded is passed the constant true on every render, so the options
                            // panel starts open.
                            __builder4.AddAttribute(16, "Expanded", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                            __builder4.AddAttribute(17, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<MatBlazor.MatExpansionPanelSummary>(18);
                                __builder5.AddAttribute(19, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                    __builder6.OpenComponent<MatBlazor.MatExpansionPanelHeader>(20);
                                    __builder6.AddAttribute(21, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder7) => {
                                        __builder7.AddContent(22, Strings.ImportSubjectsView_Options_Header);
                                    }));
                                    __builder6.CloseComponent();
                                }));
                                __builder5.CloseComponent();
                                __builder5.AddMarkupContent(23, "\r\n                    ");
                                __builder5.OpenComponent<MatBlazor.MatExpansionPanelDetails>(24);
                                __builder5.AddAttribute(25, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                    // Only one format-specific field appears: CSV shows the
                                    // separator text box, Excel shows the sheet select, and any
                                    // other FileFormat value shows neither. The header-row and
                                    // date-format fields below render in every case.
                                    if (FileFormat == FileFormat.Csv)
                                    {
                                        __builder6.OpenComponent<global::MatBlazor.MatTextField<string>>(26);
                                        __builder6.AddAttribute(27, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Strings.ImportSubjectsView_Options_Label_Separator));
                                        __builder6.AddAttribute(28, "Style", "max-width: 160px; margin-right: 20px;");
                                        __builder6.AddAttribute(29, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ImportFileSettings.Separator));
                                        // Each edit stores the new text straight into
                                        // ImportFileSettings.Separator and re-renders this
                                        // component. The settings object is written in place, so
                                        // any base-class code that reads Separator sees the value
                                        // as typed.
                                        __builder6.AddAttribute(30, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ImportFileSettings.Separator = __value, ImportFileSettings.Separator))));
                                        // ValueExpression names the bound member for Blazor's form
                                        // validation so the field can be tied to
                                        // ImportFileSettings.Separator in an edit context; it
                                        // plays no part in updating the value.
                                        __builder6.AddAttribute(31, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => ImportFileSettings.Separator));
                                        __builder6.CloseComponent();
                                    }
                                    else if (FileFormat == FileFormat.Excel)
                                    {
                                        __builder6.OpenComponent<MatBlazor.MatSelect<string>>(32);
                                        __builder6.AddAttribute(33, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Strings.ImportSubjectsView_Options_Label_Sheets));
                                        __builder6.AddAttribute(34, "Style", "min-width: 160px !important; max-width: 160px; margin-right: 20px;");
                                        // The select's value is SelectedSheetName, a string, so a
                                        // sheet is identified only by its Name; two sheets with
                                        // the same name map to the same value.
                                        __builder6.AddAttribute(35, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(SelectedSheetName));
                                        // Picking a sheet only assigns SelectedSheetName and
                                        // re-renders. Nothing else is called from here, so any
                                        // reload of headers or preview rows for that sheet must
                                        // come from the base class's handling of that member.
                                        __builder6.AddAttribute(36, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => SelectedSheetName = __value, SelectedSheetName))));
                                        __builder6.AddAttribute(37, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => SelectedSheetName));
                                        __builder6.AddAttribute(38, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder7) => {
                                            // One MatOption is emitted for each entry in Sheets,
                                            // in enumeration order, with the sheet name used both
                                            // as the option value and as its text. The options
                                            // carry no key, so between renders they are matched by
                                            // position.
                                            foreach (ImportFileSheet sheet in Sheets)
                                            {
                                                __builder7.OpenComponent<global::MatBlazor.MatOption<string>>(39);
                                                __builder7.AddAttribute(40, "value", sheet.Name);
                                                __builder7.AddAttribute(41, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder8) => {
                                                    __builder8.AddContent(42, sheet.Name);
                                                }));
                                                __builder7.CloseComponent();
                                            }
                                        }));
                                        __builder6.CloseComponent();
                                    }
                                    // Adds a MatNumericUpDownField<int> through the TypeInference
                                    // helper, passing sequence numbers and values in pairs:
                                    // Minimum 1, Maximum 5, the header-row label and style, the
                                    // current ImportFileSettings.HeaderRow, a callback that writes
                                    // the new number back to HeaderRow, and the expression naming
                                    // it. For example, with HeaderRow at 1 the field starts at 1,
                                    // and Minimum and Maximum set its range to 1 through 5.
                                    global::__Blazor.Valdatix.Companion.BlazorLibrary.Dialogs.ImportSubjectsDialog.TypeInference.CreateMatNumericUpDownField_0<int>(__builder6, 43, 44, 1, 45, 5, 46, Strings.ImportSubjectsView_Options_Label_HeaderRow, 47, "max-width: 160px; margin-right: 20px;", 48, ImportFileSettings.HeaderRow, 49, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Int32>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ImportFileSettings.HeaderRow = __value, ImportFileSettings.HeaderRow)), 50, () => ImportFileSettings.HeaderRow);
                                    __builder6.AddMarkupContent(51, "\r\n                        ");
                                    __builder6.OpenComponent<global::MatBlazor.MatTextField<string>>(52);
                                    __builder6.AddAttribute(53, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Strings.ImportSubjectsView_Options_Label_DateTimeFormat));
                                    __builder6.AddAttribute(54, "Style", "max-width: 160px; margin-right: 20px;");
                                    __builder6.AddAttribute(55, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ImportFileSettings.DateTimeFormat));
                                    // The format typed here is also used by the birth-date column
                                    // of the preview table, so each edit re-renders those cells
                                    // with the new format and needs no other call.
                                    __builder6.AddAttribute(56, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => ImportFileSettings.DateTimeFormat = __value, ImportFileSettings.DateTimeFormat))));
                                    __builder6.AddAttribute(57, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => ImportFileSettings.DateTimeFormat));
                                    __builder6.CloseComponent();
                                }));
                                __builder5.CloseComponent();
                            }));
                            __builder4.CloseComponent();
                        }));
                        __builder3.CloseComponent();
                        // A plain div holds an info chip with the column-association hint, with
                        // line breaks above and below; it separates the options accordion from the
                        // preview table.
                        __builder3.OpenElement(58, "div");
                        __builder3.AddMarkupContent(59, "<br>\r\n                ");
                        __builder3.OpenComponent<global::MatBlazor.MatChip>(60);
                        __builder3.AddAttribute(61, "LeadingIcon", "info");
                        __builder3.AddAttribute(62, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Strings.ImportSubjectsView_Hint_AssociateColumns));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(63, "\r\n                <br>\r\n                <br>");
                        __builder3.CloseElement();
                        // Renders the preview table through the TypeInference helper with
                        // TableItem set to Subject. Items is Subjects, the CSS class is
                        // mat-elevation-z5 and ShowPaging is false, so no pager appears. The first
                        // fragment fills the header row and the second is the row template.
                        global::__Blazor.Valdatix.Companion.BlazorLibrary.Dialogs.ImportSubjectsDialog.TypeInference.CreateMatTable_1<Subject>(__builder3, 64, 65, Subjects, 66, "mat-elevation-z5", 67, false, 68, (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            // Each column heading is a MatSelect rather than plain text, so the
                            // header row is also where a file column is assigned to a subject
                            // field. The five headers run Id, last name, first name, date of
                            // birth, other info, and this order must match the cell order in the
                            // row template below.
                            __builder4.OpenElement(69, "th");
                            __builder4.AddAttribute(70, "style", "min-width: 150px;");
                            __builder4.OpenComponent<global::MatBlazor.MatSelect<string>>(71);
                            __builder4.AddAttribute(72, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Strings.MainView_SubjectList_Header_Id));
                            __builder4.AddAttribute(73, "Style", "min-width: 150px !important; max-width: 150px;");
                            __builder4.AddAttribute(74, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(IdColumnName));
                            // Choosing an option writes its value into IdColumnName and
                            // re-renders; the mapping is read from that member, not from the
                            // select.
                            __builder4.AddAttribute(75, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => IdColumnName = __value, IdColumnName))));
                            __builder4.AddAttribute(76, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => IdColumnName));
                            __builder4.AddAttribute(77, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<global::MatBlazor.MatOption<string>>(78);
                                // The first option is always ImportFileHeader.Unset, whose Caption
                                // is both its value and its text, so a field can be left unmapped;
                                // picking it stores Unset.Caption in the bound column name.
                                __builder5.AddAttribute(79, "value", ImportFileHeader.Unset.Caption);
                                __builder5.AddAttribute(80, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                    __builder6.AddContent(81, ImportFileHeader.Unset.Caption);
                                }));
                                __builder5.CloseComponent();
                                foreach (ImportFileHeader header in Headers)
                                {
                                    __builder5.OpenComponent<global::MatBlazor.MatOption<string>>(82);
                                    __builder5.AddAttribute(83, "value", header.Caption);
                                    __builder5.AddAttribute(84, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                        // Header options store Caption as the value but show
                                        // Description, so the bound column name holds the caption
                                        // even though the user reads the description. Two headers
                                        // with the same caption would map to the same value.
                                        __builder6.AddContent(85, header.Description);
                                    }));
                                    __builder5.CloseComponent();
                                }
                            }));
                            __builder4.CloseComponent();
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(86, "\r\n                    ");
                            __builder4.OpenElement(87, "th");
                            __builder4.AddAttribute(88, "style", "min-width: 200px;");
                            __builder4.OpenComponent<global::MatBlazor.MatSelect<string>>(89);
                            __builder4.AddAttribute(90, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Strings.MainView_SubjectList_Header_LastName));
                            __builder4.AddAttribute(91, "Style", "min-width: 150px !important; max-width: 150px;");
                            // Same pattern as the Id column, but bound to NameColumnName under the
                            // last-name heading; its options are rebuilt from Headers on every
                            // render.
                            __builder4.AddAttribute(92, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(NameColumnName));
                            __builder4.AddAttribute(93, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => NameColumnName = __value, NameColumnName))));
                            __builder4.AddAttribute(94, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => NameColumnName));
                            __builder4.AddAttribute(95, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<global::MatBlazor.MatOption<string>>(96);
                                __builder5.AddAttribute(97, "value", ImportFileHeader.Unset.Caption);
                                __builder5.AddAttribute(98, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                    __builder6.AddContent(99, ImportFileHeader.Unset.Caption);
                                }));
                                __builder5.CloseComponent();
                                foreach (ImportFileHeader header in Headers)
                                {
                                    __builder5.OpenComponent<global::MatBlazor.MatOption<string>>(100);
                                    __builder5.AddAttribute(101, "value", header.Caption);
                                    __builder5.AddAttribute(102, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                        __builder6.AddContent(103, header.Description);
                                    }));
                                    __builder5.CloseComponent();
                                }
                            }));
                            __builder4.CloseComponent();
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(104, "\r\n                    ");
                            __builder4.OpenElement(105, "th");
                            __builder4.AddAttribute(106, "style", "min-width: 200px;");
                            __builder4.OpenComponent<global::MatBlazor.MatSelect<string>>(107);
                            __builder4.AddAttribute(108, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Strings.MainView_SubjectList_Header_FirstName));
                            __builder4.AddAttribute(109, "Style", "min-width: 150px !important; max-width: 150px;");
                            // Bound to FirstNameColumnName with the same options, so the same
                            // header can be chosen for several fields; nothing in this markup
                            // prevents that.
                            __builder4.AddAttribute(110, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(FirstNameColumnName));
                            __builder4.AddAttribute(111, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => FirstNameColumnName = __value, FirstNameColumnName))));
                            __builder4.AddAttribute(112, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => FirstNameColumnName));
                            __builder4.AddAttribute(113, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<global::MatBlazor.MatOption<string>>(114);
                                __builder5.AddAttribute(115, "value", ImportFileHeader.Unset.Caption);
                                __builder5.AddAttribute(116, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                    __builder6.AddContent(117, ImportFileHeader.Unset.Caption);
                                }));
                                __builder5.CloseComponent();
                                foreach (ImportFileHeader header in Headers)
                                {
                                    __builder5.OpenComponent<global::MatBlazor.MatOption<string>>(118);
                                    __builder5.AddAttribute(119, "value", header.Caption);
                                    __builder5.AddAttribute(120, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                        __builder6.AddContent(121, header.Description);
                                    }));
                                    __builder5.CloseComponent();
                                }
                            }));
                            __builder4.CloseComponent();
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(122, "\r\n                    ");
                            __builder4.OpenElement(123, "th");
                            __builder4.AddAttribute(124, "style", "min-width: 150px;");
                            __builder4.OpenComponent<global::MatBlazor.MatSelect<string>>(125);
                            __builder4.AddAttribute(126, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Strings.MainView_SubjectList_Header_DateOfBirth));
                            __builder4.AddAttribute(127, "Style", "min-width: 150px !important; max-width: 150px;");
                            // Bound to DateOfBirthColumnName. The cells of this column are
                            // formatted with the date-format setting, not shown as raw file text.
                            __builder4.AddAttribute(128, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(DateOfBirthColumnName));
                            __builder4.AddAttribute(129, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => DateOfBirthColumnName = __value, DateOfBirthColumnName))));
                            __builder4.AddAttribute(130, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => DateOfBirthColumnName));
                            __builder4.AddAttribute(131, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<global::MatBlazor.MatOption<string>>(132);
                                __builder5.AddAttribute(133, "value", ImportFileHeader.Unset.Caption);
                                __builder5.AddAttribute(134, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                    __builder6.AddContent(135, ImportFileHeader.Unset.Caption);
                                }));
                                __builder5.CloseComponent();
                                foreach (ImportFileHeader header in Headers)
                                {
                                    __builder5.OpenComponent<global::MatBlazor.MatOption<string>>(136);
                                    __builder5.AddAttribute(137, "value", header.Caption);
                                    __builder5.AddAttribute(138, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                        __builder6.AddContent(139, header.Description);
                                    }));
                                    __builder5.CloseComponent();
                                }
                            }));
                            __builder4.CloseComponent();
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(140, "\r\n                    ");
                            __builder4.OpenElement(141, "th");
                            __builder4.AddAttribute(142, "style", "min-width: 150px;");
                            __builder4.OpenComponent<global::MatBlazor.MatSelect<string>>(143);
                            __builder4.AddAttribute(144, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Strings.MainView_SubjectList_Header_OtherInfo));
                            __builder4.AddAttribute(145, "Style", "min-width: 150px !important; max-width: 150px;");
                            // This is the last of the five mapping selects. Adding a field means a
                            // new th here plus a matching td in the row template, with fresh
                            // sequence numbers.
                            __builder4.AddAttribute(146, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(OtherInfoColumnName));
                            __builder4.AddAttribute(147, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => OtherInfoColumnName = __value, OtherInfoColumnName))));
                            __builder4.AddAttribute(148, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => OtherInfoColumnName));
                            __builder4.AddAttribute(149, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                __builder5.OpenComponent<global::MatBlazor.MatOption<string>>(150);
                                __builder5.AddAttribute(151, "value", ImportFileHeader.Unset.Caption);
                                __builder5.AddAttribute(152, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                    __builder6.AddContent(153, ImportFileHeader.Unset.Caption);
                                }));
                                __builder5.CloseComponent();
                                foreach (ImportFileHeader header in Headers)
                                {
                                    __builder5.OpenComponent<global::MatBlazor.MatOption<string>>(154);
                                    __builder5.AddAttribute(155, "value", header.Caption);
                                    __builder5.AddAttribute(156, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                        __builder6.AddContent(157, header.Description);
                                    }));
                                    __builder5.CloseComponent();
                                }
                            }));
                            __builder4.CloseComponent();
                            __builder4.CloseElement();
                        }), 158, new Microsoft.AspNetCore.Components.RenderFragment<Subject>((context) => (__builder4) => {
                            __builder4.OpenElement(159, "td");
                            // Id, LastName, FirstName and OtherInfo go through AddContent, which
                            // renders them as encoded text rather than markup.
                            __builder4.AddContent(160, context.Id);
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(161, "\r\n                    ");
                            __builder4.OpenElement(162, "td");
                            __builder4.AddContent(163, context.LastName);
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(164, "\r\n                    ");
                            __builder4.OpenElement(165, "td");
                            __builder4.AddContent(166, context.FirstName);
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(167, "\r\n                    ");
                            __builder4.OpenElement(168, "td");
                            // The birth date is formatted with ImportFileSettings.DateTimeFormat
                            // through the ToFormattedDateTime extension, so changing the format
                            // field re-renders these cells with the new pattern. How an empty or
                            // unusual format is handled is decided inside that extension.
                            __builder4.AddContent(169, context.DateOfBirth.ToFormattedDateTime(ImportFileSettings.DateTimeFormat));
                            __builder4.CloseElement();
                            __builder4.AddMarkupContent(170, "\r\n                    ");
                            __builder4.OpenElement(171, "td");
                            __builder4.AddContent(172, context.OtherInfo);
                            __builder4.CloseElement();
                        }));
                        // A second hint chip follows the table and shows the Top5Preview text. It
                        // appears whenever ShowContent is true, whatever the number of Subjects.
                        __builder3.OpenElement(173, "div");
                        __builder3.OpenComponent<global::MatBlazor.MatChip>(174);
                        __builder3.AddAttribute(175, "LeadingIcon", "info");
                        __builder3.AddAttribute(176, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Strings.ImportSubjectsView_Hint_Top5Preview));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(177, "\r\n                <br>");
                        __builder3.CloseElement();
                    }
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(178, "\r\n    ");
                // The action row sits outside the ShowContent check, so both buttons render even
                // while the body is hidden.
                __builder2.OpenComponent<global::MatBlazor.MatDialogActions>(179);
                __builder2.AddAttribute(180, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<global::MatBlazor.MatButton>(181);
                    // Clicking Cancel ignores the mouse arguments and calls Cancel on the base
                    // class. The callback's receiver is this component, so it re-renders after the
                    // call returns.
                    __builder3.AddAttribute(182, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, (e) => Cancel())));
                    __builder3.AddAttribute(183, "style", "margin-right:10px;");
                    __builder3.AddAttribute(184, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.AddContent(185, Strings.Common_Cancel);
                    }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(186, "\r\n        ");
                    __builder3.OpenComponent<global::MatBlazor.MatButton>(187);
                    // The import button calls SaveChanges and also ignores the mouse event;
                    // because of Disabled below, it can be clicked only when CanSave was true at
                    // the latest render.
                    __builder3.AddAttribute(188, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, (e) => SaveChanges())));
                    // CanSave is read only during rendering, so if it changes without this
                    // component re-rendering, the button keeps its old enabled state.
                    __builder3.AddAttribute(189, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(!CanSave));
                    __builder3.AddAttribute(190, "style", "margin-right:10px;");
                    __builder3.AddAttribute(191, "Raised", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                    __builder3.AddAttribute(192, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.AddContent(193, Strings.ImportSubjectsView_ImportButton_Content);
                    }));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }
    }
}

namespace __Blazor.Valdatix.Companion.BlazorLibrary.Dialogs.ImportSubjectsDialog
{
    /// <summary>
    /// Static helpers that open a generic MatBlazor component and set its attributes from
    /// interleaved sequence-number and value arguments, so the render method can supply the type
    /// argument in one call.
    /// </summary>
    internal static class TypeInference
    {
        /// <summary>
        /// Opens MatNumericUpDownField&lt;T&gt; at seq and sets Minimum, Maximum, Label, Style,
        /// Value, ValueChanged and ValueExpression in that order, each with its paired sequence
        /// number. Minimum, Maximum and Value share T, so in the call above all three are ints.
        /// </summary>
        public static void CreateMatNumericUpDownField_0<T>(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, T __arg0, int __seq1, T __arg1, int __seq2, string __arg2, int __seq3, string __arg3, int __seq4, T __arg4, int __seq5, Microsoft.AspNetCore.Components.EventCallback<T> __arg5, int __seq6, System.Linq.Expressions.Expression<System.Func<T>> __arg6)
        {
            __builder.OpenComponent<global::MatBlazor.MatNumericUpDownField<T>>(seq);
            __builder.AddAttribute(__seq0, "Minimum", __arg0);
            __builder.AddAttribute(__seq1, "Maximum", __arg1);
            __builder.AddAttribute(__seq2, "Label", __arg2);
            __builder.AddAttribute(__seq3, "Style", __arg3);
            __builder.AddAttribute(__seq4, "Value", __arg4);
            __builder.AddAttribute(__seq5, "ValueChanged", __arg5);
            __builder.AddAttribute(__seq6, "ValueExpression", __arg6);
            // All attributes are added between OpenComponent and CloseComponent, before any child
            // frame, which is the order the builder requires.
            __builder.CloseComponent();
        }

        /// <summary>
        /// Opens MatTable&lt;TableItem&gt; at seq and sets Items, class, ShowPaging, MatTableHeader
        /// and MatTableRow from the paired arguments. The row fragment is typed on TableItem, so it
        /// receives each item of Items as its context.
        /// </summary>
        public static void CreateMatTable_1<TableItem>(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, System.Collections.Generic.IEnumerable<TableItem> __arg0, int __seq1, string __arg1, int __seq2, bool __arg2, int __seq3, Microsoft.AspNetCore.Components.RenderFragment __arg3, int __seq4, Microsoft.AspNetCore.Components.RenderFragment<TableItem> __arg4)
        {
            __builder.OpenComponent<global::MatBlazor.MatTable<TableItem>>(seq);
            __builder.AddAttribute(__seq0, "Items", __arg0);
            __builder.AddAttribute(__seq1, "class", __arg1);
            __builder.AddAttribute(__seq2, "ShowPaging", __arg2);
            __builder.AddAttribute(__seq3, "MatTableHeader", __arg3);
            __builder.AddAttribute(__seq4, "MatTableRow", __arg4);
            __builder.CloseComponent();
        }
    }
}

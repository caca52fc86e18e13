/*
 * Builds the Telerik report page's markup in code rather than in a Razor template. BuildRenderTree
 * picks one main panel from the screen-size flag, the read-only flag and the current selection,
 * and always adds a mobile window that reuses the same controls. The controls and chart read
 * fields such as the selected entity, journey id, date and report data, which the component's
 * handlers fill in. The dropdown, month picker and Apply button send changes back through those
 * handlers. Each helper opens its own region, so its sequence numbers can restart at zero.
 */
using Engage.Core.Data.Shared;
using Engage.Core.Services.Core._TempMoveToShared.Reports;
using Engage.Core.Web.Dashboard.Client.Components;
using Engage.Core.Web.Dashboard.Client.Components.App;
using Engage.Core.Web.Dashboard.Client.Helpers;
using Engage.Core.Web.Dashboard.Globals;
using Engage.Core.Web.Dashboard.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using System;
using System.Linq.Expressions;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace Engage.Core.Web.Dashboard.Client.Pages
{
    public partial class TelerikReport : ComponentBase
    {
        /// <summary>
        /// Sequence numbers stay fixed for each source position, so Blazor's diff can match nodes
        /// between renders. The three exclusive branches below use 12, 13 and 15, and none of them
        /// reuses a number from another branch.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The two media queries do not render anything themselves. They only report matches
            // through OnChange, and the handlers set the screen-size flags that the branches below
            // read on later renders.
            builder.OpenComponent<TelerikMediaQuery>(0);
            builder.AddAttribute(1, "Media", WebAssemblyGlobals.SmallScreenMediaQuery);
            builder.AddAttribute(2, "OnChange", EventCallback.Factory.Create<bool>(this, OnSmallScreenMediaChangeHandler));
            builder.CloseComponent();

            builder.OpenComponent<TelerikMediaQuery>(3);
            builder.AddAttribute(4, "Media", WebAssemblyGlobals.MediumScreenMediaQuery);
            builder.AddAttribute(5, "OnChange", EventCallback.Factory.Create<bool>(this, OnMediumScreenMediaChangeHandler));
            builder.CloseComponent();

            builder.OpenComponent<PageTitle>(6);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(title => title.AddContent(8, "Reports | Clarity")));
            builder.CloseComponent();

            // The loader is drawn as an absolutely positioned overlay on top of the page content
            // and does not replace it. The panels below still render while it is visible.
            if (IsLoaderVisible)
            {
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "engage-loader-container position-absolute");
                builder.OpenComponent<Loader>(11);
                builder.CloseComponent();
                builder.CloseElement();
            }

            // The medium-screen check comes first, so a medium screen shows the size notice even
            // when the page is read-only. The read-only notice in turn takes priority over the
            // report card.
            if (isMediumScreen)
            {
                RenderScreenSizeNotice(builder, 12);
            }
            else if (ReadOnly)
            {
                builder.OpenComponent<ReadOnlyNoticeCard>(13);
                builder.AddAttribute(14, "OutageRecord", OutageHelper.ReportsReadOnlyRecord);
                builder.CloseComponent();
            }
            else
            {
                RenderReportCard(builder, 15);
            }

            // The mobile window is added on every render, whatever branch was taken above. Only
            // its Visible parameter decides whether the user sees it.
            RenderMobileReportsWindow(builder, 16);

            // This global style keeps calendar popups from clipping their content. The :after rule
            // then draws a 310 by 43 pixel bordered box placed 43 pixels above the calendar, which
            // needs that overflow to show.
            builder.AddMarkupContent(17,
                "<style>\r\n" +
                "    .k-popup .k-calendar,\r\n" +
                "    .k-calendar-view {\r\n" +
                "        overflow: visible !important;\r\n" +
                "    }\r\n\r\n" +
                "        .k-popup .k-calendar:after {\r\n" +
                "            content: '';\r\n" +
                "            position: absolute;\r\n" +
                "            width: 310px;\r\n" +
                "            height: 43px;\r\n" +
                "            border: rgba(53,112,195,0.25) solid 5px;\r\n" +
                "            top: -43px;\r\n" +
                "            left: -3px;\r\n" +
                "        }\r\n" +
                "</style>");
        }

        /// <summary>
        /// The region gives the card's content its own sequence scope, starting at 0. Only the
        /// outer sequence passed in by the caller has to be unique in the parent tree.
        /// </summary>
        private void RenderScreenSizeNotice(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TelerikCard>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<CardBody>(2);
                card.AddAttribute(3, "ChildContent", (RenderFragment)(body =>
                {
                    body.OpenElement(4, "div");
                    body.AddAttribute(5, "class", "container");
                    body.OpenElement(6, "div");
                    body.AddAttribute(7, "class", "d-flex flex-column p-3 my-5");
                    body.OpenElement(8, "h4");
                    // Both texts come from the localizer by key. Each Value is read on every
                    // render, so a change of culture shows up on the next render.
                    body.AddContent(9, localizer["mobile-screen-error-main"].Value);
                    body.CloseElement();
                    body.OpenElement(10, "p");
                    body.AddContent(11, localizer["mobile-screen-error-sub"].Value);
                    body.CloseElement();
                    body.CloseElement();
                    body.CloseElement();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The card body is passed as a method group rather than an inline lambda.
        /// RenderReportCardBody therefore gets the fragment's own builder, and its sequence numbers
        /// start fresh at 0.
        /// </summary>
        private void RenderReportCard(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TelerikCard>(0);
            builder.AddAttribute(1, "Class", "portal-card report-ui");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<CardHeader>(3);
                card.AddAttribute(4, "ChildContent", (RenderFragment)(header =>
                {
                    header.OpenComponent<CardTitle>(5);
                    header.AddAttribute(6, "ChildContent", (RenderFragment)(title => title.AddContent(7, localizer["journey-reports"].Value)));
                    header.CloseComponent();
                }));
                card.CloseComponent();

                card.OpenComponent<CardBody>(8);
                card.AddAttribute(9, "Class", "row portal-page-row report-ui-components");
                card.AddAttribute(10, "ChildContent", (RenderFragment)RenderReportCardBody);
                card.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void RenderReportCardBody(RenderTreeBuilder builder)
        {
            // Entity count decides the layout. With two or more accessible entities, a tree picker
            // and a vertical separator take the left column and the content narrows to col-lg-9.
            // With one entity, the tree is left out and the content spans col-lg-12.
            bool hasSeveralEntities = AppState.CurrentAllUserInfo.AccessibleEntities.Count > 1;

            if (hasSeveralEntities)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "col-lg-3  treeview-col mt-2");
                builder.OpenComponent<EntityListView>(2);
                builder.AddAttribute(3, "TreeItemSelected", EventCallback.Factory.Create<EntityListView.TreeItem>(this, (EntityListView.TreeItem args) => TreeItemSelectHandler(args)));
                builder.CloseComponent();
                builder.CloseElement();

                builder.OpenComponent<CardSeparator>(4);
                builder.AddAttribute(5, "Orientation", CardOrientation.Vertical);
                builder.CloseComponent();
            }

            // With no tree item selected, the tree (if shown) is still rendered, followed by a
            // prompt to choose an entity. The early return skips the report controls entirely, so
            // none of the fields used below are read.
            if (selectedTreeItem == null)
            {
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "col-lg-9 col-md-8 col-12 d-none d-sm-block pt-3 information-panel ");
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "no-selection");
                builder.OpenElement(10, "h5");
                builder.AddAttribute(11, "class", "mt-5 text-center");
                builder.AddContent(12, localizer["no-entity-selected"].Value);
                builder.CloseElement();
                builder.OpenElement(13, "p");
                builder.AddAttribute(14, "class", "text-center");
                builder.AddContent(15, localizer["please-select-entity"].Value);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                return;
            }

            builder.OpenElement(16, "div");
            // The same hasSeveralEntities value that decided whether the tree column exists also
            // sets this width. That keeps the two columns adding up to 12 grid units.
            builder.AddAttribute(17, "class", hasSeveralEntities ? "col-lg-9 p-0 d-none d-sm-block" : "col-lg-12 p-0 d-none d-sm-block");

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "reports-inner-section d-flex flex-column");
            RenderSelectedEntityPath(builder, 20, "p");
            RenderReportHeading(builder, 21, "col-md-12 pl-4");
            builder.CloseElement();

            builder.OpenElement(22, "section");
            builder.AddAttribute(23, "class", "dropdown-menu-wrapper");
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "reports-inner-section d-flex flex-row");
            // On desktop, the dropdown popup is capped in height, and the picker gets the extra
            // column and tooltip classes. The mobile content passes different arguments to these
            // same helpers.
            RenderJourneyDropDown(builder, 26, true);
            RenderMonthPicker(builder, 27, "k-form-field date-picker-column", "ignore-focus-shadow hover-tooltip");
            RenderApplyButton(builder, 28);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "reports-inner-section");
            // true marks this as the desktop panel. That enables the web-form chart series, the
            // whole-number value axis and the ChartRef capture, none of which the mobile panel
            // gets.
            RenderReportDisplayPanel(builder, 31, true);
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// The window is always in the tree. MobileReportsVisible opens and closes it, and the back
        /// button in its title calls WindowCloseHandler.
        /// </summary>
        private void RenderMobileReportsWindow(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TelerikWindow>(0);
            builder.AddAttribute(1, "Visible", MobileReportsVisible);
            builder.AddAttribute(2, "Class", "portal-window");
            builder.AddAttribute(3, "Height", "100%");
            builder.AddAttribute(4, "Width", "100%");
            builder.AddAttribute(5, "WindowTitle", (RenderFragment)(title =>
            {
                title.OpenComponent<TelerikButton>(6);
                title.AddAttribute(7, "Class", "border-white bg-white");
                title.AddAttribute(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, WindowCloseHandler));
                title.AddAttribute(9, "ChildContent", (RenderFragment)(button =>
                {
                    button.OpenComponent<TelerikFontIcon>(10);
                    button.AddAttribute(11, "IconClass", "mdi mdi-chevron-left");
                    button.AddAttribute(12, "Class", " mr-2");
                    button.CloseComponent();
                    button.AddContent(13, " ");
                    button.AddContent(14, localizer["back"].Value);
                }));
                title.CloseComponent();
            }));
            builder.AddAttribute(15, "WindowContent", (RenderFragment)RenderMobileReportsContent);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// This mirrors the desktop body with the same helpers, but with mobile arguments: an h5
        /// path element, a taller heading margin, no popup height cap, plain picker classes and a
        /// non-full-screen report panel. It adds no tree or column layout.
        /// </summary>
        private void RenderMobileReportsContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-12 p-0 report-ui report-ui-components");
            RenderSelectedEntityPath(builder, 2, "h5");
            RenderReportHeading(builder, 3, "col-md-12 mt-3 pl-4");

            builder.OpenElement(4, "section");
            builder.AddAttribute(5, "class", "dropdown-menu-wrapper");
            RenderJourneyDropDown(builder, 6, false);
            RenderMonthPicker(builder, 7, "k-form-field", "ignore-focus-shadow");
            RenderApplyButton(builder, 8);
            builder.CloseElement();

            RenderReportDisplayPanel(builder, 9, false);
            builder.CloseElement();
        }

        /// <summary>
        /// elementName sets only the inner tag, which is p on desktop and h5 on mobile. The outer
        /// element is always a p carrying the active-menu class.
        /// </summary>
        private void RenderSelectedEntityPath(RenderTreeBuilder builder, int sequence, string elementName)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "p");
            builder.AddAttribute(1, "class", "treeview-active-menu");
            builder.OpenElement(2, elementName);
            // The parent name and a slash are added only when the parent name is not the empty
            // string. For example, parent "North" and entity "Clinic A" render as "North / Clinic
            // A", while an empty parent renders just "Clinic A".
            if (SelectedBusinessEntityParentName != "")
            {
                builder.AddContent(3, SelectedBusinessEntityParentName);
                builder.AddContent(4, " / ");
            }
            builder.AddContent(5, selectedBusinessEntityName);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void RenderReportHeading(RenderTreeBuilder builder, int sequence, string cssClass)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", cssClass);
            builder.OpenElement(2, "h5");
            builder.AddContent(3, localizer["journey-activity-report"].Value);
            builder.CloseElement();
            builder.OpenElement(4, "p");
            builder.AddContent(5, localizer["updates-available"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// limitPopupHeight is true only on desktop, where the popup is capped at 36vh. On mobile
        /// the popup height is auto with no cap.
        /// </summary>
        private void RenderJourneyDropDown(RenderTreeBuilder builder, int sequence, bool limitPopupHeight)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-form-field");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "k-form-field-wrap");
            builder.OpenComponent<TelerikDropDownList<ReportsJourneyModel, string>>(4);
            // The list shows each journey's Name and stores its Id as a string in
            // selectedJourneyId. Items come from SelectedBusinessEntityJourneyList, so the options
            // follow whatever entity is currently selected.
            builder.AddAttribute(5, "Data", SelectedBusinessEntityJourneyList);
            builder.AddAttribute(6, "TextField", "Name");
            builder.AddAttribute(7, "ValueField", "Id");
            // OnChange only calls JourneyOnChangeHandler and ignores the value it is given. The
            // selected id reaches the component through the ValueChanged binding below instead.
            builder.AddAttribute(8, "OnChange", EventCallback.Factory.Create<object>(this, (object args) => JourneyOnChangeHandler()));
            builder.AddAttribute(9, "Id", "reportsJourneyList");
            builder.AddAttribute(10, "Value", selectedJourneyId);
            // Value, ValueChanged and ValueExpression together form the two-way binding that
            // @bind-Value would generate. ValueExpression gives the component the field reference
            // it needs for validation.
            builder.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<string>(this, value => selectedJourneyId = value));
            builder.AddAttribute(12, "ValueExpression", (Expression<Func<string>>)(() => selectedJourneyId));
            builder.AddAttribute(13, "DropDownListSettings", (RenderFragment)(settings =>
            {
                settings.OpenComponent<DropDownListPopupSettings>(14);
                settings.AddAttribute(15, "Height", "auto");
                if (limitPopupHeight)
                {
                    settings.AddAttribute(16, "MaxHeight", "36vh");
                }
                settings.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void RenderMonthPicker(RenderTreeBuilder builder, int sequence, string fieldClass, string pickerClass)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", fieldClass);
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "k-form-field-wrap");
            // With Format "MMM yyyy" and BottomView set to Year, the picker stops at month level,
            // so a choice is a month rather than a day. The placeholder is localized text.
            builder.OpenComponent<TelerikDatePicker<DateTime>>(4);
            builder.AddAttribute(5, "Class", pickerClass);
            builder.AddAttribute(6, "Format", "MMM yyyy");
            builder.AddAttribute(7, "Placeholder", localizer["select-month"].Value);
            builder.AddAttribute(8, "Value", SelectedDate);
            builder.AddAttribute(9, "BottomView", CalendarView.Year);
            // The value is not assigned here. It only goes to DateOnChangeHandler, and the picker
            // shows whatever SelectedDate holds on the next render.
            builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, (DateTime d) => DateOnChangeHandler(d)));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void RenderApplyButton(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-form-field apply-button-column");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "k-form-field-wrap");
            // Blazor renders a boolean attribute only when it is true. So the wrapper div carries
            // disabled whenever IsApplyButtonEnabled is false and drops it otherwise. The
            // attribute is on the div, not on the TelerikButton.
            builder.AddAttribute(4, "disabled", !IsApplyButtonEnabled);
            builder.OpenComponent<TelerikButton>(5);
            builder.AddAttribute(6, "Class", applyButtonClass);
            // The click ignores its mouse arguments and runs report generation for the currently
            // selected entity, journey and month.
            builder.AddAttribute(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GenerateSelectedBusinessEntityReport()));
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(button => button.AddContent(9, localizer["apply"].Value)));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// The overview is shown only when all of these hold: the report list is non-null and
        /// non-empty, an entity is selected, its Id is not the all-zero GUID string, and a journey
        /// id is set. If any check fails, the no-data state is shown instead.
        /// </summary>
        private void RenderReportDisplayPanel(RenderTreeBuilder builder, int sequence, bool isFullScreen)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "class", "report-display-pannel");

            if (TwelveWeeksLookBackReportDataSetModelList != null
                && TwelveWeeksLookBackReportDataSetModelList.Count > 0
                && selectedBusinessEntity is not null
                && selectedBusinessEntity.Id != Guid.Empty.ToString()
                && !string.IsNullOrEmpty(selectedJourneyId))
            {
                RenderReportOverview(builder, 2, isFullScreen);
            }
            else
            {
                RenderNoDataState(builder, 3);
            }

            builder.CloseElement();
            builder.CloseRegion();
        }

        private void RenderReportOverview(RenderTreeBuilder builder, int sequence, bool isFullScreen)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "overview-statistics-row");
            // The inline style caps the overview at 60vh and scrolls it vertically. This keeps the
            // whole overview, including the chart, inside that height.
            builder.AddAttribute(2, "style", "overflow-y:scroll;max-height:60vh;");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "row");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "col-md-8");
            builder.OpenElement(7, "h6");
            builder.AddAttribute(8, "class", "mb-4");
            builder.AddContent(9, selectedJourneyName);
            builder.CloseElement();
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "d-flex align-items-center");
            builder.OpenElement(12, "h5");
            builder.AddAttribute(13, "class", "mr-4");
            builder.AddContent(14, localizer["selected-month-overview"].Value);
            builder.CloseElement();
            builder.OpenElement(15, "h6");
            builder.AddAttribute(16, "class", "date-time-column");
            // MonthOverview and JourneySentTime are shown as given, so any formatting of these
            // dates happens wherever they are set.
            builder.AddContent(17, MonthOverview);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(18, "<div class=\"col-md-4\"><div class=\"button-wrapper d-flex justify-content-end\"></div></div>");
            builder.CloseElement();

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "d-flex mt-3 overview-section");
            // Each card takes its value as object, so counts and rounded numbers are formatted by
            // AddContent as strings. Only the average card gets a "% " suffix.
            RenderStatisticCard(builder, 21, reportsJourneyOverviewStatisticsModel.TotalUserCount, null, localizer["sent-the-journey"].Value);
            RenderStatisticCard(builder, 22, reportsJourneyOverviewStatisticsModel.TotalAnyVideoWatchPercent, null, localizer["played-a-video"].Value);
            // Math.Round with no mode rounds midpoints to even. For example, 42.5 shows as "42% "
            // and 43.5 shows as "44% ".
            RenderStatisticCard(builder, 23, Math.Round(reportsJourneyOverviewStatisticsModel.AverageVideoWatchedRate), "% ", localizer["average-percentage"].Value);
            builder.CloseElement();

            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "row mt-5");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "col-md-12");
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "d-flex align-items-center");
            builder.OpenElement(30, "h5");
            builder.AddAttribute(31, "class", "mr-4");
            builder.AddContent(32, localizer["look-back"].Value);
            builder.CloseElement();
            builder.OpenElement(33, "h6");
            builder.AddAttribute(34, "class", "date-time-column");
            builder.AddContent(35, JourneySentTime);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "d-flex align-items-center mt-2 mb-2");
            builder.OpenElement(38, "h5");
            builder.AddAttribute(39, "class", "mr-2 total-send-number");
            builder.AddContent(40, totalsend);
            builder.CloseElement();
            builder.OpenElement(41, "h6");
            builder.AddAttribute(42, "class", "total-send-text m-0");
            builder.AddContent(43, localizer["total-journeys-sent"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "subtitle");
            builder.AddContent(46, localizer["chart-explanation"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "row mt-5");
            builder.OpenElement(49, "div");
            builder.AddAttribute(50, "class", "col-md-12");
            builder.OpenElement(51, "div");
            builder.AddAttribute(52, "class", "graph-ui-wrapper text-center");
            RenderLookBackChart(builder, 53, isFullScreen);
            builder.AddMarkupContent(54, "<div class=\"text-left mt-5\"><label></label><p class=\"graph-discription\">&nbsp;</p></div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// The method is static and reads no component state, so it works with any builder. A null
        /// suffix adds nothing after the value.
        /// </summary>
        private static void RenderStatisticCard(RenderTreeBuilder builder, int sequence, object value, string suffix, string label)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-body");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "d-flex justify-content-between mb-2");
            builder.OpenElement(6, "h5");
            builder.AddAttribute(7, "class", "card-title");
            builder.AddContent(8, value);
            if (suffix != null)
            {
                builder.AddContent(9, suffix);
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(10, "p");
            builder.AddContent(11, label);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void RenderLookBackChart(RenderTreeBuilder builder, int sequence, bool isFullScreen)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TelerikChart>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(chart =>
            {
                chart.OpenComponent<ChartTooltip>(2);
                chart.AddAttribute(3, "Visible", true);
                chart.AddAttribute(4, "Shared", true);
                // The shared tooltip shows one box for all series at a category. Its content is
                // the string GenerateChartTooltip builds from the Telerik shared-template context.
                chart.AddAttribute(5, "SharedTemplate", (RenderFragment<ChartSeriesTooltipSharedTemplateContext>)(context => tooltip => tooltip.AddContent(6, GenerateChartTooltip(context))));
                chart.CloseComponent();

                chart.OpenComponent<ChartLegend>(7);
                chart.AddAttribute(8, "Position", ChartLegendPosition.Bottom);
                chart.CloseComponent();

                chart.OpenComponent<ChartSeriesItems>(9);
                chart.AddAttribute(10, "ChildContent", (RenderFragment)(series =>
                {
                    // Each series is always added, but its Visible flag comes from whether data of
                    // that kind exists. Only the keyword/QR series passes a category field,
                    // DatePart.
                    RenderLineSeries(series, 0, IsKeywordQRCodeDataExist, "#2E5D9F", $"{localizer["keyword"]}/{localizer["qr-code"]}", null, "KeywordIn", "DatePart");
                    RenderLineSeries(series, 1, IsIntegrationDataExist, "#FFA600", localizer["integration"].Value, DashType.Dot, "Integration", null);
                    RenderLineSeries(series, 2, IsPortalDataExist, "#E65492", localizer["portal"].Value, DashType.DashDot, "PushPortal", null);
                    // The web-form series is added only on the desktop chart. The mobile chart has
                    // three line series at most.
                    if (isFullScreen)
                    {
                        RenderLineSeries(series, 3, IsRecipientSignUpFormExists, "#FFD68A", localizer["web-form"].Value, DashType.DashDot, "RecipientSingupForm", null);
                    }
                }));
                chart.CloseComponent();

                chart.OpenComponent<ChartCategoryAxes>(11);
                chart.AddAttribute(12, "ChildContent", (RenderFragment)(axes =>
                {
                    axes.OpenComponent<ChartCategoryAxis>(13);
                    // The category axis is a date axis grouped by week. Each point falls into the
                    // week that holds its date, within the FromDate to ToDate range. Labels are
                    // rotated -45 degrees so the weekly "dd MMM" dates do not overlap.
                    axes.AddAttribute(14, "BaseUnit", ChartCategoryAxisBaseUnit.Weeks);
                    axes.AddAttribute(15, "WeekStartDay", 1d);
                    axes.AddAttribute(16, "Type", ChartCategoryAxisType.Date);
                    axes.AddAttribute(17, "Min", FromDate);
                    axes.AddAttribute(18, "Max", ToDate);
                    axes.AddAttribute(19, "ChildContent", (RenderFragment)(axis =>
                    {
                        axis.OpenComponent<ChartCategoryAxisLabels>(20);
                        axis.AddAttribute(21, "Format", "{0:dd MMM}");
                        axis.AddAttribute(22, "ChildContent", (RenderFragment)(labels =>
                        {
                            labels.OpenComponent<ChartCategoryAxisLabelsRotation>(23);
                            labels.AddAttribute(24, "Angle", -45);
                            labels.CloseComponent();
                        }));
                        axis.CloseComponent();
                    }));
                    axes.CloseComponent();
                }));
                chart.CloseComponent();

                chart.OpenComponent<ChartValueAxes>(25);
                chart.AddAttribute(26, "ChildContent", (RenderFragment)(axes =>
                {
                    axes.OpenComponent<ChartValueAxis>(27);
                    axes.AddAttribute(28, "Visible", true);
                    // A major unit of 1 forces whole-number steps on the value axis. It applies
                    // only on desktop and only when isMajorUnitNeeded is set.
                    if (isFullScreen && isMajorUnitNeeded)
                    {
                        axes.AddAttribute(29, "MajorUnit", 1d);
                    }
                    axes.AddAttribute(30, "ChildContent", (RenderFragment)RenderHiddenAxisLines);
                    axes.CloseComponent();
                }));
                chart.CloseComponent();
            }));
            // Only the desktop chart is captured into ChartRef, so the chart in the mobile window
            // never overwrites the reference. The capture must follow all attributes on the
            // component and come before CloseComponent.
            if (isFullScreen)
            {
                builder.AddComponentReferenceCapture(2, value => ChartRef = (TelerikChart)value);
            }
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Every series binds to the same reportsJourneyPatientStartsMethodModel.Data list, and
        /// each plots a different Field from it. A null dashType keeps Telerik's default solid
        /// line.
        /// </summary>
        private void RenderLineSeries(RenderTreeBuilder builder, int sequence, bool visible, string color, string name, DashType? dashType, string field, string categoryField)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<ChartSeries>(0);
            builder.AddAttribute(1, "Visible", visible);
            builder.AddAttribute(2, "Type", ChartSeriesType.Line);
            builder.AddAttribute(3, "Color", color);
            builder.AddAttribute(4, "Name", name);
            builder.AddAttribute(5, "Width", 2d);
            if (dashType.HasValue)
            {
                builder.AddAttribute(6, "DashType", dashType.Value);
            }
            builder.AddAttribute(7, "Data", reportsJourneyPatientStartsMethodModel.Data);
            builder.AddAttribute(8, "Field", field);
            if (categoryField != null)
            {
                builder.AddAttribute(9, "CategoryField", categoryField);
            }
            // Sum combines the points that fall in the same weekly category. For example, values 3
            // and 4 dated in one week plot as a single point of 7.
            builder.AddAttribute(10, "Aggregate", ChartSeriesAggregate.Sum);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// This fragment only hides the value axis's major and minor grid lines and ticks. The axis
        /// itself and its labels stay visible, because the caller sets Visible to true.
        /// </summary>
        private static void RenderHiddenAxisLines(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ChartValueAxisMajorGridLines>(0);
            builder.AddAttribute(1, "Visible", false);
            builder.CloseComponent();
            builder.OpenComponent<ChartValueAxisMinorGridLines>(2);
            builder.AddAttribute(3, "Visible", false);
            builder.CloseComponent();
            builder.OpenComponent<ChartValueAxisMajorTicks>(4);
            builder.AddAttribute(5, "Visible", false);
            builder.CloseComponent();
            builder.OpenComponent<ChartValueAxisMinorTicks>(6);
            builder.AddAttribute(7, "Visible", false);
            builder.CloseComponent();
        }

        /// <summary>
        /// The checks run in order, and the first match wins. An entity with a null list or exactly
        /// one direct journey gets NO_JOURNEY_ASSOCIATION. So does a selected tree item with no
        /// resolved entity. More than one journey before Apply gets SELECT_JOURNEY_MONTH. Apply
        /// with a null report list gets NO_DATA_IN_SELECTION.
        /// </summary>
        private void RenderNoDataState(RenderTreeBuilder builder, int sequence)
        {
            string renderType = null;

            if (selectedBusinessEntity is not null
                && (selectedBusinessEntity.ListDirectJourneys == null || selectedBusinessEntity.ListDirectJourneys.Count == 1))
            {
                renderType = "NO_JOURNEY_ASSOCIATION";
            }
            else if (selectedTreeItem != null && selectedBusinessEntity is null)
            {
                renderType = "NO_JOURNEY_ASSOCIATION";
            }
            else if (selectedBusinessEntity is not null
                && selectedBusinessEntity.ListDirectJourneys != null
                && selectedBusinessEntity.ListDirectJourneys.Count > 1
                && !IsGenerateReportClicked)
            {
                renderType = "SELECT_JOURNEY_MONTH";
            }
            else if (IsGenerateReportClicked && TwelveWeeksLookBackReportDataSetModelList == null)
            {
                renderType = "NO_DATA_IN_SELECTION";
            }
            else
            {
                // Any other combination leaves renderType null, which renders an empty region. One
                // such case is an entity with zero direct journeys after Apply, when the report
                // list is empty but not null.
                Console.WriteLine("No condition meet to display data");
            }

            builder.OpenRegion(sequence);
            if (renderType != null)
            {
                builder.OpenComponent<NoData>(0);
                builder.AddAttribute(1, "RenderType", renderType);
                builder.CloseComponent();
            }
            builder.CloseRegion();
        }
    }
}

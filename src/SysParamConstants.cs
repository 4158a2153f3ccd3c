/*
 * Holds string identifiers for parameter types; the label types carry Obsolete, so any use draws a
 * warning pointing to LabelConstants.
 */
using System;

namespace GALREVAN.Dictionary.SystemParameters.Business
{
	public class SysParamConstants
	{
		public const String Type_System = "system";
		public const String Type_License = "license";
		/// <summary>
		/// Same text as ISysParamCategoryRepository.Category_UISettings.
		/// </summary>
		public const String Type_UiSettings = "ui-settings";
		public const String LogPattern = "log-pattern";
		[Obsolete("Use LabelConstants instead.")]
		public const String Type_FileLabels = "file-labels";
		[Obsolete("Use LabelConstants instead.")]
		public const String Type_WorkLabels = "work-labels";
		[Obsolete("Use LabelConstants instead.")]
		public const String Type_ContactLabels = "contact-labels";
		[Obsolete("Use LabelConstants instead.")]
		public const String Type_FaqLabels = "faq-labels";
		[Obsolete("Use LabelConstants instead.")]
		public const String Type_ArticleLabels = "article-labels";
	}
}

/*
 * Fills a template with field values, then either sends the result as an HTML email or returns the
 * markup. Report templates come either from a Template (looked up by type through
 * TemplateCollection or passed in) or from an HtmlDocument used directly as the HTML template.
 * GetReportTemplate caches each format's template on first use, and both Email and ToString
 * generate from the HTML template with the current Params.
 */
using System.Collections.Generic;
using System.Reflection;
using Norvedex.Common;
using Norvedex.Common.Email;
using Norvedex.Common.Reporting;


namespace Norvedex.Pms.Business
{
	public class SimpleDocument
	{
		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

		public DeliveryInfo DeliveryInfo;

		public class ParameterCollection
		{
			/// <summary>
			/// Adding the same field twice throws, since Dictionary.Add rejects duplicate keys.
			/// </summary>
			public Dictionary<ReportFieldDescriptor, string> _params = new Dictionary<ReportFieldDescriptor, string>();
			public void Add( params KeyValuePair<ReportFieldDescriptor, string>[] args )
			{
				for( int i = 0; i < args.Length; i++ )
				{
					_params.Add( args[i].Key, args[i].Value );
				}
			}
			public void Add( ReportFieldDescriptor field, string value )
			{
				_params.Add( field, value );
			}
		}

		private Template _template;
		private Dictionary<TemplateFormat, ReportTemplate> _reportTemplates = new Dictionary<TemplateFormat, ReportTemplate>();
		private ParameterCollection _params = new ParameterCollection();

		public SimpleDocument( TemplateType templateType, StateToken stateToken )
			:
			this( templateType, stateToken, null )
		{
		}

		public SimpleDocument( TemplateType templateType, StateToken stateToken, DeliveryInfo deliveryInfo )
		{
			// Uses the type's default template, which may be null; the log line records which one
			// was taken.
			_template = TemplateCollection.Get( stateToken, templateType, null, false ).DefaultTemplate;
			Log.DebugFormat( "SimpleDocument for TemplateType '{0}' created based on template #{1}",
			                 templateType.ToString(),
			                 _template == null ? "NULL" : _template.ID.ToString() );

			// The cast to object makes this a plain reference null test, bypassing any == overload
			// on DeliveryInfo.
			if( ( object ) deliveryInfo != null )
			{
				this.DeliveryInfo = deliveryInfo;
			}
		}

		public SimpleDocument( Norvedex.Common.HtmlDocument htmldoc )
		{
			// Pre-fills the Html entry so GetReportTemplate never consults _template, which stays
			// null with this constructor.
			_reportTemplates[ TemplateFormat.Html ] = new ReportHtmlTemplate( htmldoc );
		}

		public SimpleDocument( Template template )
		{
			_template = template;
		}

		public SimpleDocument( HtmlDocument htmldoc, DeliveryInfo deliveryInfo )
			:
			this( htmldoc )
		{
			this.DeliveryInfo = deliveryInfo;
		}

		public ParameterCollection Params
		{
			get { return _params; }
			set { _params = value; }
		}

		public void Email( string to, string from, string subject )
		{
			Email( to, from, subject, null, null );
		}

		public void Email( string to, string from, string subject, string cc, string bcc )
		{
			Email( to, from, subject, cc, bcc, null );
		}

		public void Email( string to, string from, string subject, string cc, string bcc, string replyTo )
		{
			ReportTemplate reportTemplate = GetReportTemplate( TemplateFormat.Html );
			// Each call regenerates the HTML from the parameters as they are now.
			var htmlDoc = (HtmlDocument)ReportEngine.Generate( reportTemplate, _params._params );
			// The cc, bcc and replyTo values are passed through.
			Norvedex.Common.Email.Email.SendHtml( this.DeliveryInfo, htmlDoc, to, from, subject, cc, bcc, replyTo );
		}

		public override string ToString()
		{
			ReportTemplate reportTemplate = GetReportTemplate( TemplateFormat.Html );
			var htmlDoc = (HtmlDocument)ReportEngine.Generate( reportTemplate, _params._params );
			return htmlDoc.html;
		}

		private ReportTemplate GetReportTemplate( TemplateFormat format )
		{
			ReportTemplate reportTemplate;
			if( ! _reportTemplates.TryGetValue( format, out reportTemplate ) )
			{
				// The first request for a format reads it through the Template indexer and caches
				// it; later requests reuse the cached one.
				_reportTemplates[ format ] = reportTemplate = _template[ format ];
			}

			return reportTemplate;
		}
	}
}

/*
 * Turns a collection of per-session ICA counter dictionaries into one monitoring record per
 * session. map drops entries without a Name key and the "_Server Total" aggregate. For each
 * remaining entry it writes the server name, farm name and zone name, then the baseline
 * attributes, a shortened session name and forty-five counters, in that fixed order. Each record
 * is kept only if the helper reports more than essential attributes, so the result holds anywhere
 * from zero records to one per filtered entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using com.ibm.taltavel.agent.valmenia.itm_core;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    public class XenApp6IcaSessionDetailsMapper : IXenApp6IcaSessionDetailsMapper
    {
        private readonly IAttributeGroupDataProvider _attributeGroupDataProvider;
        private readonly IAttributeGroupRecordProvider _attributeGroupRecordProvider;
        private readonly IApplicationLogger _applicationLogger;
        private readonly IAttributeGroupRecordHelper _attributeGroupRecordHelper;

        [Inject]
        public XenApp6IcaSessionDetailsMapper( IAttributeGroupDataProvider attributeGroupDataProvider,IAttributeGroupRecordProvider attributeGroupRecordProvider,IApplicationLogger applicationLogger, IAttributeGroupRecordHelper attributeGroupRecordHelper )
	    {
            // Only the record helper is checked for null here; the other dependencies are stored
            // as given.
            if (attributeGroupRecordHelper == null) throw new ArgumentNullException( "attributeGroupRecordHelper" );
            _attributeGroupDataProvider = attributeGroupDataProvider;
		    _attributeGroupRecordProvider = attributeGroupRecordProvider;
		    _applicationLogger = applicationLogger;
		    _attributeGroupRecordHelper = attributeGroupRecordHelper;
	    }

        public IAttributeGroupData map(string hostname, Dictionary<string, object> server, Dictionary<string, object> farm, Collection<Dictionary<string, object>> icaSessionDetails)
        {
            _applicationLogger.debug( string.Format( "XenApp6IcaSessionDetailsMapper.map({0})", hostname ) );

            // One data set collects every session; an empty input yields it with no records.
            var result = _attributeGroupDataProvider.get();

            // The total-row comparison is exact and case-sensitive, so a differently cased or
            // padded name is kept as a session. ToList runs the filter once, before the loop
            // starts.
            var filteredDetails = icaSessionDetails.Where( x => x.ContainsKey( "Name" ) && "_Server Total" != x[ "Name" ].ToString() ).ToList();
            foreach (var sessionDetail in filteredDetails)
            {
                // A fresh record for each session keeps values from different sessions apart.
                var newItem = _attributeGroupRecordProvider.get();

                newItem.addString( server.SafelyGet( "ServerName" ) );
                newItem.addString( farm.SafelyGet( "FarmName" ) );
                newItem.addString( server.SafelyGet( "ZoneName" ) );
                _attributeGroupRecordHelper.AddBaseline( newItem );

                // A null name still adds a string attribute so that the later counters keep their
                // column positions.
                var sessionName = sessionDetail.SafelyGet( "Name" );
                if (sessionName == null)
                {
                    newItem.addString( null );
                }
                else
                {
                    // Split() with no arguments breaks on whitespace, and only the first two
                    // pieces are kept, joined by '#'. For example, "ICA-tcp 3 (user)" becomes
                    // "ICA-tcp#3", and a one-word name stays unchanged. Consecutive spaces produce
                    // empty pieces, so "a  b" becomes "a#".
                    newItem.addString( string.Join( "#", sessionName.ToString().Split().Take( 2 ) ) );
                }

                // The next 45 counters are written in positional order: input channels first, then
                // the three latency values, then output channels. An absent key is passed on as
                // whatever SafelyGet returns, so reordering or removing a line shifts every later
                // column.
                newItem.addNumber( sessionDetail.SafelyGet( "InputAudioBandwidth" ) );
                newItem.addNumber( sessionDetail.SafelyGet( "InputClipboardBandwidth" ) );
                newItem.addNumber( sessionDetail.SafelyGet( "InputCOM1Bandwidth" ) );
                newItem.addNumber( sessionDetail.SafelyGet( "InputCOM2Bandwidth" ) );
                newItem.addNumber( sessionDetail.SafelyGet( "InputCOMBandwidth" ) );
                newItem.addNumber( sessionDetail.SafelyGet( "InputControlChannelBandwidth" ));
                newItem.addNumber( sessionDetail.SafelyGet( "InputDriveBandwidth" ));
                newItem.addNumber( sessionDetail.SafelyGet("InputFontDataBandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet( "InputHDXMediaStreamforFlashDataBandwidth" ));
                newItem.addNumber( sessionDetail.SafelyGet("InputLicensingBandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("InputLPT1Bandwidth" ));
                newItem.addNumber( sessionDetail.SafelyGet("InputLPT2Bandwidth" ));
                newItem.addNumber( sessionDetail.SafelyGet("InputPNBandwidth" ));
                newItem.addNumber( sessionDetail.SafelyGet("InputPrinterBandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet( "InputSeamlessBandwidth" ));
                newItem.addNumber( sessionDetail.SafelyGet("InputSessionBandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("InputSessionCompression"));
                newItem.addNumber( sessionDetail.SafelyGet("InputSessionLineSpeed"));
                newItem.addNumber( sessionDetail.SafelyGet( "InputSpeedScreenDataChannelBandwidth" ));
                newItem.addNumber( sessionDetail.SafelyGet("InputTextEchoBandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("InputThinWireBandwidth"));
                // The latency values sit between the input and output groups rather than at the
                // end, and consumers of the record depend on this placement.
                newItem.addNumber( sessionDetail.SafelyGet("LatencyLastRecorded"));
                newItem.addNumber( sessionDetail.SafelyGet("LatencySessionAverage"));
                newItem.addNumber( sessionDetail.SafelyGet("LatencySessionDeviation"));
                newItem.addNumber( sessionDetail.SafelyGet("OutputAudioBandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("OutputClipboardBandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("OutputCOM1Bandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("OutputCOM2Bandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("OutputCOMBandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("OutputControlChannelBandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("OutputDriveBandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("OutputFontDataBandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("OutputHDXMediaStreamforFlashDataBandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("OutputLicensingBandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("OutputLPT1Bandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("OutputLPT2Bandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("OutputPNBandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("OutputPrinterBandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("OutputSeamlessBandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("OutputSessionBandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("OutputSessionCompression"));
                newItem.addNumber( sessionDetail.SafelyGet("OutputSessionLineSpeed"));
                newItem.addNumber( sessionDetail.SafelyGet( "OutputSpeedScreenDataChannelBandwidth" ));
                newItem.addNumber( sessionDetail.SafelyGet("OutputTextEchoBandwidth"));
                newItem.addNumber( sessionDetail.SafelyGet("OutputThinWireBandwidth"));

                // A record that fails the check is dropped without logging, and the loop moves on
                // to the next session.
                if (_attributeGroupRecordHelper.ContainsMoreThanEssentialAttributes( newItem ))
                {
                    result.add( newItem );
                }

            }

            return result;
        }
    }
}

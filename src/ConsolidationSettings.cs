/*
 * Holds the settings of a general ledger consolidation run and carries out its three stages
 * against Accpac views. The settings are the export folder, a list of source companies and the
 * posting options. They are saved as XML, and a Changed flag tracks unsaved edits. Export logs on
 * to each enabled source company, runs its export process for the target's year and period shifted
 * by that process's period offset, and copies the resulting file into ExportFolder. Import moves
 * those files to the target company's host import folder and runs the import. PostGLBatches then
 * posts the new batches, either one by one or as one range. Views held in fields are shared
 * between OpenViews and CloseViews, so each stage opens and closes them around its own work.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using AccpacCOMAPI;

namespace AutomateGLConsolidation
{
    /// <summary>
    /// Serialized by XmlSerializer under the CONSOLIDATION element. Only the properties tagged
    /// XmlElement are written. The run-time values (dates, fiscal year and period, Changed) carry
    /// XmlIgnore and must be set again after loading.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [XmlRoot(ElementName = "CONSOLIDATION")]
    public class ConsolidationSettings
    {
        /// <summary>
        /// The client-side folder. Export creates it when it is missing and drops the export files
        /// in it. Import requires it to exist and empties it of the files it imports.
        /// </summary>
        private string _exportFolder;
        /// <summary>
        /// One entry per source company. Every source's own Changed flag is folded into this
        /// object's Changed property.
        /// </summary>
        private List<Source> _sources;
        private bool _postGL;
        private bool _defaultYearPeriod;
        private bool _provisionalPost;
        private PostBatchesHowInGL _postHowToGL;
        /// <summary>
        /// Set only by property setters through SetChanged, and cleared only through the Changed
        /// setter.
        /// </summary>
        private bool _changed; 
        /// <summary>
        /// Guards OpenViews and CloseViews so that repeated calls do nothing. The five handles
        /// below are valid only while this is true.
        /// </summary>
        private bool _bViewsOpen = false;
        /// <summary>
        /// These five handles are created by OpenViews on whichever link it is given, a source
        /// company during export and the target during import. CloseViews sets them back to null.
        /// </summary>
        private AccpacViewHandle _vZCEXPTV;
        private AccpacViewHandle _vZCESPHV;
        private AccpacViewHandle _vZCSEQSV;
        private AccpacViewHandle _vZCIMPTV;
        private AccpacViewHandle _vGLOPT;
        /// <summary>
        /// Caches one calendar per company id, not per year. Export and Import clear it at the
        /// start of each run.
        /// </summary>
        private Dictionary<string, FiscalCalendar> _dFiscalCalendars = new Dictionary<string, FiscalCalendar>();
        /// <summary>
        /// The property setters below flag a change even when they store defaults. The last line
        /// clears those flags.
        /// </summary>
        public ConsolidationSettings()
        {
            ExportFolder = string.Empty;
            Sources = new List<Source>();
            Changed = false; // Default values don't count as a change.
        }

        [XmlElement("EXPORTFOLDER")]
        public string ExportFolder
        {
            get { return _exportFolder; }
            set
            {
                // The first assignment always counts as a change, even when the value is the same,
                // because the old value is null. After that, only a different string counts.
                if (_exportFolder!=null)
                    SetChanged(_exportFolder != value);
                else
                    SetChanged(true);
                _exportFolder = value;
            }
        }

        [XmlElement("SOURCES")]
        public List<Source> Sources
        {
            get { return _sources; }
            set
            {
                // XOR is true when exactly one of the old and new lists is null, which is always a
                // change. When both are null, nothing is flagged.
                if ((_sources == null)^(value==  null))
                {
                    SetChanged(true);
                }
                else if (_sources != null && value != null)
                {
                    // With both lists present, a change is flagged when either list holds an
                    // element that Source's comparer finds nowhere in the other.
                    SetChanged(value.Except(_sources, new Source()).Any() || _sources.Except(value, new Source()).Any());
                }
                _sources = value;
            }
        }

        /// <summary>
        /// A setter marks a change only when the new value differs. SetChanged never clears the
        /// flag.
        /// </summary>
        [XmlElement("POSTGL")]
        public bool PostGL
        { get { return _postGL; } set { SetChanged(value!=_postGL); _postGL = value; } }

        [XmlElement("DEFAULTYEARPERIOD")]
        public bool DefaultYearPeriod
        { get { return _defaultYearPeriod; } set { SetChanged(value != _defaultYearPeriod); _defaultYearPeriod = value; } }

        [XmlElement("PROVISIONALPOST")]
        public bool ProvisionalPost
        {
            get { return _provisionalPost; } set
            {
                // Posting each batch separately always sends a non-provisional post. For that
                // reason, turning on provisional posting forces the Range mode.
                SetChanged(value != _provisionalPost);
                _provisionalPost = value;
                if (_provisionalPost)
                {
                    PostHowToGL = PostBatchesHowInGL.Range;
                }
            } }

        [XmlElement("POSTHOWTOGL")]
        public PostBatchesHowInGL PostHowToGL { get { return _postHowToGL; } set { SetChanged(value != _postHowToGL); _postHowToGL = value; } }

        /// <summary>
        /// Not persisted. It is also passed to each source login as its system date and written
        /// into the export request.
        /// </summary>
        [XmlIgnore]
        public DateTime TransactionDate { get; set; }

        [XmlIgnore]
        public DateTime CurrencyRateDate { get; set; }

        /// <summary>
        /// Reports true when this object or any source is flagged. Setting it to false clears every
        /// source's flag as well. Setting it to true touches only this object's flag.
        /// </summary>
        [XmlIgnore]
        public bool Changed
        {
            get
            {
                if (_changed)
                {
                    return true;
                }
                if (Sources != null)
                {
                    foreach (var source in Sources)
                    {
                        if (source.Changed)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            set
            {
                if (!value && Sources != null)
                {
                    foreach (var source in Sources)
                    {
                        source.Changed = false;
                    }
                }
                _changed = value;
            }
        }

        /// <summary>
        /// Only raises the flag. A false argument leaves a flag that is already set untouched.
        /// </summary>
        private void SetChanged(bool bChanged)
        {
            if (!bChanged)
            {
                return;
            }
            Changed = true;
        }

        /// <summary>
        /// Opens the three ZC views, the import view and the GL options view on the link's company
        /// database. The flag is set before the Open calls, so a later CloseViews still goes over
        /// all five handles if one Open throws.
        /// </summary>
        private void OpenViews(AccpacLink link)
        {
            if (_bViewsOpen)
            {
                return;
            }
            _vZCEXPTV = new AccpacViewHandle(ZCEXPTV.ROTOID);
            _vZCESPHV = new AccpacViewHandle(ZCESPHV.ROTOID);
            _vZCSEQSV = new AccpacViewHandle(ZCSEQSV.ROTOID);
            _vZCIMPTV = new AccpacViewHandle(ZCIMPTV.ROTOID);
            _vGLOPT = new AccpacViewHandle("GL0005");
            _bViewsOpen = true;
            _vZCEXPTV.Open(link.CompanyDbLink);
            _vZCESPHV.Open(link.CompanyDbLink);
            _vZCSEQSV.Open(link.CompanyDbLink);
            _vZCIMPTV.Open(link.CompanyDbLink);
            _vGLOPT.Open(link.CompanyDbLink);
        }
        /// <summary>
        /// Closes the handles in reverse order of opening and nulls them. ExportSource depends on
        /// the null handles to choose its error message.
        /// </summary>
        private void CloseViews()
        {
            if (!_bViewsOpen)
            {
                return;
            }
            _vGLOPT.Close();
            _vZCIMPTV.Close();
            _vZCSEQSV.Close();
            _vZCESPHV.Close();
            _vZCEXPTV.Close();
            _vGLOPT = null;
            _vZCIMPTV = null;
            _vZCSEQSV = null;
            _vZCESPHV = null;
            _vZCEXPTV = null;
            _bViewsOpen = false;
        }

        /// <summary>
        /// Builds a resource name for each company and process. For example, company "ABC" and
        /// process "P1" give "ABC   ZCEXPTP1", with the company id padded to six characters.
        /// </summary>
        private string ExportResource(AccpacLink link, Source source)
        {
            return link.Session.CompanyID.PadRight(6) + "ZCEXPT" + source.ExportProcessid;
        }
        /// <summary>
        /// Returns true only when the multiuser lock reports OK. A lock already held by someone
        /// else is logged as "in use". Exceptions are logged and also give false.
        /// </summary>
        public bool LockExportProcess(AccpacLink link, Logging log, Source source)
        {
            try
            {
                // The resource name comes from ExportResource, so two runs can export different
                // processes of the same company at once.
                if (link.Session.GetMultiuser().LockRsc(ExportResource(link, source), true) == tagMultiuserStatus.MLTIMULTIUSERSTATUS_OK)
                {
                    return true;
                }
                log.Append(string.Format(Properties.Resources.ERROR_PROCESS_IN_USE, source.ExportProcessid,
                    link.Session.CompanyID));
            }
            catch (Exception ex)
            {
                log.Append("LockExportProcess", ex);
            }
            return false;
        }
        /// <summary>
        /// Errors are swallowed because this runs from ExportSource's finally block. It is also
        /// called when the lock was never obtained.
        /// </summary>
        public void UnlockExportProcess(AccpacLink link, Logging log, Source source)
        {
            if (link.Session != null)
            {
                try
                {
                    link.Session.GetMultiuser().UnlockRsc(ExportResource(link, source));
                }
                catch
                {
                    // Do nothing
                }
            }
        }

        /// <summary>
        /// The name depends only on the company, so all sources share one import lock per company.
        /// For example, "ABC" gives "ABC   ZC2100".
        /// </summary>
        private static string ImportResource(AccpacLink link, Source source)
        {
            return link.Session.CompanyID.PadRight(6) + "ZC2100";
        }

        /// <summary>
        /// Follows the same pattern as LockExportProcess: true only on an OK status, otherwise
        /// false with a logged reason or exception.
        /// </summary>
        public bool LockImportProcess(AccpacLink link, Logging log, Source source)
        {
            try
            {
                if (link.Session.GetMultiuser().LockRsc(ImportResource(link, source), true) == tagMultiuserStatus.MLTIMULTIUSERSTATUS_OK)
                {
                    return true;
                }
                log.Append(string.Format(Properties.Resources.ERROR_IMPORT_IN_USE, link.Session.CompanyID));
            }
            catch (Exception ex)
            {
                log.Append("LockImportProcess", ex);
            }
            return false;
        }
        /// <summary>
        /// Like UnlockExportProcess, it ignores any failure from the release.
        /// </summary>
        public void UnlockImportProcess(AccpacLink link, Logging log, Source source)
        {
            if (link.Session != null)
            {
                try
                {
                    link.Session.GetMultiuser().UnlockRsc(ImportResource(link, source));
                }
                catch
                {
                    // Do nothing
                }
            }
        }


        /// <summary>
        /// Not persisted. Export and Import both refuse to run when this or FiscalPeriod is blank.
        /// It is read as a number in CalculateYearPeriod.
        /// </summary>
        [XmlIgnore]
        public string FiscalYear { get; set; }

        [XmlIgnore]
        public string FiscalPeriod { get; set; }

        /// <summary>
        /// Compares FiscalPeriod with "ADJ" in any letter case. When it matches, the import request
        /// uses period "14" and the export skips its period range check.
        /// </summary>
        [XmlIgnore]
        public bool IsAdjustmentPeriod { get { return FiscalPeriod.Equals("ADJ", StringComparison.CurrentCultureIgnoreCase); } }

        /// <summary>
        /// Formats the year to four digits before the lookup. For example, 7 becomes "0007".
        /// </summary>
        private bool ReadFiscalCalendar(AccpacLink link, int iYear, Logging log)
        {
            return ReadFiscalCalendar(link, iYear.ToString("0000"),log);
        }

        /// <summary>
        /// Reads fiscal calendar view CS0002 by year and caches the year and its number of periods
        /// under the link's company id. It returns true at once if that company already has a
        /// cached entry, whatever year was asked for. The blank-year message uses a field name from
        /// _vZCEXPTV, and both callers open the views before calling this.
        /// </summary>
        private bool ReadFiscalCalendar(AccpacLink link, string sYear, Logging log)
        {
            var vFiscalCalendar = new AccpacViewHandle("CS0002");
            try
            {
                if (_dFiscalCalendars.ContainsKey(link.CompanyId))
                {
                    return true;
                }
                if(string.IsNullOrEmpty(sYear))
                {
                    log.Append(string.Format(Properties.Resources.ERROR_CANNOT_BE_BLANK, _vZCEXPTV.Field(ZCEXPTV.IDX_FISCYR).Name),EventLogEntryType.Error);
                    return false;
                }
                // The CS0002 handle is created fresh for each call and closed in the finally block
                // on every path, including the early returns.
                vFiscalCalendar.Open(link.CompanyDbLink);
                vFiscalCalendar.RecordClear();
                vFiscalCalendar.PutValue(1, sYear, false);
                if (vFiscalCalendar.Read())
                {
                    var fiscalCalendar = new FiscalCalendar()
                    {
                        Year = Convert.ToInt16(vFiscalCalendar.GetValue(1).ToString()),
                        Periods = Convert.ToInt16(vFiscalCalendar.GetValue(2).ToString())
                    };
                    // A cached entry for this company is already handled by the early return
                    // above. This removal keeps Add from throwing on a duplicate key.
                    if (_dFiscalCalendars.ContainsKey(link.CompanyId))
                    {
                        _dFiscalCalendars.Remove(link.CompanyId);
                    }
                    _dFiscalCalendars.Add(link.CompanyId, fiscalCalendar);
                    return true;
                }
                log.Append(string.Format(Properties.Resources.ERROR_RECORD_DOES_NOT_EXIST, vFiscalCalendar.Field(1).Name, sYear), EventLogEntryType.Error);
                return false;
            }
            catch (Exception ex)
            {
                // An exception is logged and falls through to the final false.
                log.Append(link.Session, "GetFiscalPeriod", ex);
            }
            finally
            {
                vFiscalCalendar.Close();
            }
            return false;
        }
        /// <summary>
        /// Positions the process header view on the source's export process id. A missing header or
        /// an exception gives false, and both are logged. On success the header record stays
        /// current, so ExportSource can read the offset and the export flags from it.
        /// </summary>
        private bool ReadExportProcessid(Source source, Logging log)
        {
            if (string.IsNullOrEmpty(source.ExportProcessid))
            {
                log.Append(string.Format(Properties.Resources.ERROR_CANNOT_BE_BLANK, _vZCESPHV.Field(ZCESPHV.IDX_PROCESS).Name));
                return false;
            }
            try
            {
                _vZCESPHV.PutValue(ZCESPHV.IDX_PROCESS, source.ExportProcessid, true);
                if (_vZCESPHV.Read())
                {
                    return true;
                }
                log.Append(string.Format(Properties.Resources.ERROR_NOT_EXIST, _vZCESPHV.GetValue(ZCESPHV.IDX_PROCESS)));
            }
            catch (Exception ex)
            {
                log.Append(_vZCESPHV.View.Session, "ReadExportProcessid", ex);
            }
            return false;
        }
        /// <summary>
        /// Fills the begin and end posting sequence of the export request from the ZC sequence
        /// record and from the GL options record. Each record is fetched as the first row of an
        /// unfiltered browse. A missing record is raised as an exception, so it is logged in the
        /// same way as any other failure and returns false.
        /// </summary>
        private bool PutPostingSequences(Logging log)
        {
            try
            {
                _vZCSEQSV.RecordClear();
                _vZCSEQSV.Browse(string.Empty, true);
                if(!_vZCSEQSV.Fetch())
                {
                    throw new Exception(string.Format(Properties.Resources.ERROR_NOT_EXIST, "ZC"  + _vZCSEQSV.View.Description));
                }
                _vGLOPT.RecordClear();
                _vGLOPT.Browse(string.Empty, true);
                if (!_vGLOPT.Fetch())
                {
                    throw new Exception(string.Format(Properties.Resources.ERROR_NOT_EXIST, "GL" + _vGLOPT.View.Description));
                }

                // The range starts one past the last sequence already exported and ends one before
                // the GL next posting sequence (GL options field 24). For example, 40 and 51 give
                // 41..50. When begin exceeds end, the caller treats it as nothing to export.
                var iBeginSeq = Convert.ToInt32(_vZCSEQSV.GetValue(ZCSEQSV.IDX_LASTPSEQ)) + 1;
                var iEndingSeq = Convert.ToInt32(_vGLOPT.GetValue(24)) - 1;
                _vZCEXPTV.PutValue(ZCEXPTV.IDX_PSEQFR, iBeginSeq, true);
                _vZCEXPTV.PutValue(ZCEXPTV.IDX_PSEQTO, iEndingSeq, true);
                return true;
            }
            catch (Exception ex)
            {
                log.Append(_vZCSEQSV.View.Session, "PutPostingSequences", ex);
            }

            return false;
        }
    
        /// <summary>
        /// Shifts the target's year and period back by iOffset periods of a year with iPeriods
        /// periods. With 12 periods and year 10, the results are: period 5 with offset 2 gives
        /// period 3 of year 10; period 2 with offset 3 gives period 11 of year 9; period 11 with
        /// offset -3 gives period 2 of year 11. The cases are taken in the order traced below.
        /// </summary>
        private void CalculateYearPeriod(string sInputYear, string sInputPeriod, int iOffset, int iPeriods, out int iOutputYear, out int iOutputPeriod)
        {
            iOutputYear = Convert.ToInt32(sInputYear);
            // The adjustment period is handled as period 14 from here on.
            if (sInputPeriod.Equals("ADJ", StringComparison.InvariantCultureIgnoreCase))
            {
                sInputPeriod = 14.ToString("00");
            }
            
            int iCurrentPeriod = Convert.ToInt32(sInputPeriod);
            // A zero offset keeps both the year and the period as given.
            if (iOffset == 0)
            {
                iOutputPeriod = iCurrentPeriod;
                return;
            }

            iOutputPeriod = iCurrentPeriod;
            // Only period 14 and above reach this case. The period stays as it is, and the year
            // moves back by whole years only. For example, offset 3 with 12 periods gives 3/12 =
            // 0, so the year is unchanged.
            if (iCurrentPeriod > 13)
            {
                iOutputPeriod = iCurrentPeriod;
                iOutputYear = iOutputYear - (iOffset/iPeriods);
                return;
            }

            // A positive offset that reaches or passes the current period wraps into the previous
            // year. For example, period 3 with offset 3 and 12 periods gives 3 + 9 = 12 in the
            // prior year.
            if (Math.Abs(iOffset) >= iCurrentPeriod
                && iOffset > 0)
            {
                iOutputPeriod = iOutputPeriod + (iPeriods - iOffset);
                iOutputYear = iOutputYear - 1;
                return;
            }

            // Subtracting a negative offset moves forward. Passing the last period wraps into the
            // next year, for example 11 + 3 = 14, which becomes 2.
            iOutputPeriod = iOutputPeriod - iOffset;
            if (iOutputPeriod > iPeriods)
            {
                iOutputPeriod = iOutputPeriod-iPeriods;
                iOutputYear = iOutputYear + 1;
            }
        }

        /// <summary>
        /// Runs one source's export under a separate login to the source company, using the
        /// target's user and password. Any early return or exception still reaches the finally
        /// block. That block releases the process lock, closes the shared views, logs off the
        /// source and restores the log nesting.
        /// </summary>
        private void ExportSource(AccpacLink targetLink, Logging log, Source source)
        {
            int nLogging = log.Nesting;
            var sourceLink = new AccpacLink()
            {
                CompanyId = source.CompanyId,
                UserId = targetLink.UserId,
                Password = targetLink.Password,
                SystemDate = this.TransactionDate
            };
            try
            {
                log.Append(string.Empty);
                log.Append(string.Format(Properties.Resources.MSG_STARTED,
                    string.Format(Properties.Resources.MSG_EXPORTING, source.ExportProcessid, source.CompanyId)));
                log.Nesting++;
                // A failed login or an inactive ZC module ends this source only. Export goes on to
                // the next source.
                if (!sourceLink.Login(log))
                {
                    return;
                }
                if(!sourceLink.IsAppActive("ZC", "56A"))
                {
                    log.Append(string.Format(Properties.Resources.MSG_ZC_NOT_ACTIVE, "56A", sourceLink.Session.CompanyID),EventLogEntryType.Information);
                    return;
                }
                // The shared views are opened on the source company, so _vZCEXPTV, _vZCESPHV,
                // _vZCSEQSV and _vGLOPT all read and write the source's data here.
                OpenViews(sourceLink);
                if(!LockExportProcess(sourceLink,log,source))
                {
                    return;
                }
                if(!ReadExportProcessid(source,log))
                {
                    return;
                }
                int iOutputYear;
                int iOutputPeriod;
                // The process header's period offset converts the target's year and period into
                // the source company's year and period.
                int iPeriodOffset = Convert.ToInt32(_vZCESPHV.GetValue(ZCESPHV.IDX_PERDOFFS).ToString());
                // The number of periods comes from the source company's own setup, not from the
                // cached calendar.
                CalculateYearPeriod(this.FiscalYear, this.FiscalPeriod, iPeriodOffset, sourceLink.CompanyDbLink.GetCompany().FiscalPeriods, out iOutputYear, out iOutputPeriod);
                if (! ReadFiscalCalendar(sourceLink,iOutputYear, log))
                {
                    return ;
                }
                // The check uses the target's period name. In an adjustment period the shifted
                // period is not compared with the calendar.
                if (!IsAdjustmentPeriod)
                {
                    // ReadFiscalCalendar returned true, so an entry for this company exists,
                    // although it may be for a different year than iOutputYear.
                    var fiscalCalendar = _dFiscalCalendars[sourceLink.CompanyId];
                    if (iOutputPeriod > fiscalCalendar.Periods)
                    {
                        log.Append(string.Format(Properties.Resources.ERROR_PERIOD_BETWEEN, fiscalCalendar.Periods, sourceLink.CompanyId),EventLogEntryType.Error);
                        return;
                    }
                }
                // Copies the process header into the export request field by field. The header's
                // export method decides below whether a posting sequence range is needed.
                _vZCEXPTV.PutValue(ZCEXPTV.IDX_PROCESS, source.ExportProcessid, true);
                _vZCEXPTV.PutValue(ZCEXPTV.IDX_DESCR, _vZCESPHV.GetValue(ZCESPHV.IDX_DESCR), true);
                _vZCEXPTV.PutValue(ZCEXPTV.IDX_EXPMETH, _vZCESPHV.GetValue(ZCESPHV.IDX_EXPMETH), true);
                // An export by posting sequence needs a begin/end range. An empty range ends this
                // source without an error.
                if (Convert.ToInt16(_vZCESPHV.GetValue(ZCESPHV.IDX_EXPMETH)) == ZCESPHV.EXPMETH_TransactionsByPostingSequence)
                {
                    if (PutPostingSequences(log))
                    {
                        var iBeginSeq = Convert.ToInt32(_vZCEXPTV.GetValue(ZCEXPTV.IDX_PSEQFR));
                        var iEndingSeq = Convert.ToInt32(_vZCEXPTV.GetValue(ZCEXPTV.IDX_PSEQTO));
                        if (iBeginSeq > iEndingSeq)
                        {
                            log.Append(Properties.Resources.MSG_NO_TRANSACTIONS_TO_EXPORT);
                            return;
                        }
                    }
                    else
                    {
                        return ;
                    }
                }
                // These flags choose what goes into the export. They are copied unchanged from the
                // process header.
                _vZCEXPTV.PutValue(ZCEXPTV.IDX_EXPACCTS, _vZCESPHV.GetValue(ZCESPHV.IDX_EXPACCTS), true);
                _vZCEXPTV.PutValue(ZCEXPTV.IDX_EXPSRC, _vZCESPHV.GetValue(ZCESPHV.IDX_EXPSRC), true);
                _vZCEXPTV.PutValue(ZCEXPTV.IDX_EXPSEGS, _vZCESPHV.GetValue(ZCESPHV.IDX_EXPSEGS), true);
                _vZCEXPTV.PutValue(ZCEXPTV.IDX_EXPACCTGRP, _vZCESPHV.GetValue(ZCESPHV.IDX_EXPACCTGRP), true);
                _vZCEXPTV.PutValue(ZCEXPTV.IDX_EXPBUDS, _vZCESPHV.GetValue(ZCESPHV.IDX_EXPBUDS), true);
                _vZCEXPTV.PutValue(ZCEXPTV.IDX_EXPTRANS, _vZCESPHV.GetValue(ZCESPHV.IDX_EXPTRANS), true);
                _vZCEXPTV.PutValue(ZCEXPTV.IDX_EXPOPTFLD, _vZCESPHV.GetValue(ZCESPHV.IDX_EXPOPTFLD), true);
                _vZCEXPTV.PutValue(ZCEXPTV.IDX_EXPCSOFDS, _vZCESPHV.GetValue(ZCESPHV.IDX_EXPCSOFDS), true);
                // The rate date and the transaction date are set on the request as given. They are
                // not checked against the year and period.
                _vZCEXPTV.PutValue(ZCEXPTV.IDX_CURNDATE, CurrencyRateDate, true);
                _vZCEXPTV.PutValue(ZCEXPTV.IDX_TRANSDATE, TransactionDate, true);
                // The shifted year and period are written back as zero-padded text. For example, 9
                // and 11 become "0009" and "11".
                _vZCEXPTV.PutValue(ZCEXPTV.IDX_FISCYR, iOutputYear.ToString("0000"), true);
                _vZCEXPTV.PutValue(ZCEXPTV.IDX_FISCPERD,iOutputPeriod.ToString("00"), true);
                _vZCEXPTV.PutValue(ZCEXPTV.IDX_EXPDIR, ExportFolder, true);
                _vZCEXPTV.Process();
                // The result is judged by the view's last return code. Both branches log the
                // session's messages first and then restore the nesting, so the final line sits at
                // the level of the "started" line.
                if (_vZCEXPTV.View.LastReturnCode == tagViewReturnCode.VIEW_SUCCESS)
                {
                    // The process leaves the file name in the export folder field, relative to the
                    // company's folder on the host. It is copied into ExportFolder on the client.
                    var sExportFilepath = sourceLink.Session.CompanyID + "\\" + _vZCEXPTV.GetValue(ZCEXPTV.IDX_EXPDIR);
                    // A failed file copy is reported as a failed export of this source. It does
                    // not stop the other sources.
                    try
                    {
                        sourceLink.Session.TransferFiles(tagFileLocation.FILE_ON_HOST, sExportFilepath,tagFileLocation.FILE_ON_CLIENT, ExportFolder);
                        log.Append(sourceLink.Session);
                        log.Nesting = nLogging;
                        log.Append(string.Format(Properties.Resources.MSG_SUCCEEDED, string.Format(Properties.Resources.MSG_EXPORTING, source.ExportProcessid, source.CompanyId)));
                    }
                    catch(Exception ex)
                    {
                        log.Append(sourceLink.Session, "ExportSource", ex);
                        log.Nesting = nLogging;
                        log.Append(string.Format(Properties.Resources.ERROR_EXPORT_FAILED, source.CompanyId, source.ExportProcessid, ex.Message),EventLogEntryType.Error);
                    }
                }
                else
                {
                    log.Append(sourceLink.Session);
                    log.Nesting = nLogging;
                    log.Append(string.Format(Properties.Resources.ERROR_EXPORT_FAILED, source.CompanyId, source.ExportProcessid, _vZCEXPTV.View.LastReturnCode), EventLogEntryType.Error);
                }
            }
            catch (Exception ex)
            {
                // When the views were opened, the message reports the export view's last return
                // code. Otherwise it reports the exception text.
                log.Append(sourceLink.Session ,"ExportSource", ex);
                log.Nesting = nLogging;
                if (_vZCEXPTV != null)
                {
                    log.Append(string.Format(Properties.Resources.ERROR_EXPORT_FAILED, source.CompanyId, source.ExportProcessid, _vZCEXPTV.View.LastReturnCode), EventLogEntryType.Error);
                }
                else
                {
                    log.Append(string.Format(Properties.Resources.ERROR_EXPORT_FAILED, source.CompanyId, source.ExportProcessid, ex.Message), EventLogEntryType.Error);
                }
            }
            finally
            {
                // The order matters: the lock is released while the source session is still logged
                // on, and only then does the session log off.
                UnlockExportProcess(sourceLink, log, source);
                CloseViews();
                sourceLink.Logoff();
                log.Nesting = nLogging;
            }
        }
        /// <summary>
        /// Checks the module, the export folder, and the fiscal year and period on the target. It
        /// then exports each enabled source in list order. It returns true once the loop ends, even
        /// when single sources logged failures, and false on a failed check, a cancel or an
        /// exception.
        /// </summary>
        public bool Export(AccpacLink targetLink, Logging log)
        {
            var nLogging = log.Nesting;
            try
            {
                // Each run starts with an empty calendar cache, so calendars are read again from
                // each source company.
                _dFiscalCalendars.Clear();
                log.Nesting++;
                if (!targetLink.IsAppActive("ZC", "56A"))
                {
                    log.Append(string.Format(Properties.Resources.MSG_ZC_NOT_ACTIVE, "56A", targetLink.Session.CompanyID), EventLogEntryType.Error);
                    return false;
                }
                if (string.IsNullOrEmpty(ExportFolder))
                {
                    log.Append(string.Format(Properties.Resources.ERROR_CANNOT_BE_BLANK, "Export Folder"), EventLogEntryType.Error);
                    return false;
                }
                // A missing folder is created. A failure to create it stops the run before any
                // source is touched.
                if (!Directory.Exists(ExportFolder))
                {
                    try
                    {
                        Directory.CreateDirectory(ExportFolder);
                    }
                    catch(Exception ex)
                    {
                        log.Append(string.Format(Properties.Resources.ERROR_CANNOT_CREATE_EXPORT_FOLDER, ex.Message), EventLogEntryType.Error);
                        return false;
                    }
                }
                if (string.IsNullOrEmpty(FiscalYear))
                {
                    log.Append(string.Format(Properties.Resources.ERROR_CANNOT_BE_BLANK, "Fiscal Year"), EventLogEntryType.Error);
                    return false;
                }
                if (string.IsNullOrEmpty(FiscalPeriod))
                {
                    log.Append(string.Format(Properties.Resources.ERROR_CANNOT_BE_BLANK, "Fiscal Period"), EventLogEntryType.Error);
                    return false;
                }
                // Cancel is checked only between sources. An export already running finishes
                // first.
                foreach (var source in Sources)
                {
                    if (log.CancelButtonPressed)
                    {
                        return false;
                    }
                    if (source.Enabled)
                    {
                        ExportSource(targetLink, log, source);
                    }
                    else
                    {
                        log.Append(string.Format(Properties.Resources.MSG_SOURCE_COMPANY_NOT_ENABLED, source.CompanyId));
                    }
                }
                return true;
            }
            catch(Exception ex)
            {
                log.Append(targetLink.Session, "Export", ex);
                return false;
            }
            finally
            {
                log.Nesting = nLogging;
            }
        }
        /// <summary>
        /// Asks the import view to build its list of files for the target's year and period, with
        /// "ADJ" sent as "14". It then browses that list and counts the entries marked ready. It
        /// returns true only when at least one is ready, and false on an exception as well. The
        /// view's last request is left in place for Import to switch to an actual import.
        /// </summary>
        private bool LoadImportFiles(Logging log)
        {
            var nLogging = log.Nesting;
            try
            {
                _vZCIMPTV.RecordClear();
                // CNTIMP_BuildContainer makes Process only build the list of candidate files for
                // this year and period, without importing them.
                _vZCIMPTV.PutValue(ZCIMPTV.IDX_IMPMETH, ZCIMPTV.IMPMETH_AllData, true);
                _vZCIMPTV.PutValue(ZCIMPTV.IDX_FISCYR, FiscalYear, true);
                _vZCIMPTV.PutValue(ZCIMPTV.IDX_FISCPERD, IsAdjustmentPeriod ? 14.ToString("00") : FiscalPeriod, true);
                _vZCIMPTV.PutValue(ZCIMPTV.IDX_CNTIMP, ZCIMPTV.CNTIMP_BuildContainer, false);
                _vZCIMPTV.Process();
                // The record is cleared before browsing, so the fetch loop starts from the first
                // entry of the built list.
                _vZCIMPTV.RecordClear();
                _vZCIMPTV.Browse(string.Empty, true);
                var iFiles = 0;
                while (_vZCIMPTV.Fetch())
                {
                    // Only IMPORTYN_Yes counts as ready. A false return means the caller skips the
                    // import process.
                    if (Convert.ToInt16(_vZCIMPTV.GetValue(ZCIMPTV.IDX_IMPORTYN)) == ZCIMPTV.IMPORTYN_Yes)
                    {
                        iFiles++;
                    }
                }
                if (iFiles == 0)
                {
                    log.Append(string.Format(Properties.Resources.MSG_NO_FILES_READY_FOR_IMPORT, _vZCIMPTV.View.Session.CompanyID));
                }
                return iFiles > 0;
            }
            catch (Exception ex)
            {
                log.Append(_vZCIMPTV.View.Session, "LoadImportFiles", ex);
                return false;
            }
            finally
            {
                log.Nesting = nLogging;
            }
        }

        /// <summary>
        /// Lists whatever entries the import view still holds after the import and counts them as
        /// ready, not ready or not applicable. In detail mode each record is also written with a
        /// heading before the first one. The counts are logged as information for ready entries and
        /// as warnings for the other two. Nothing is logged when the list is empty.
        /// </summary>
        private void LogImportFiles(Logging log)
        {
            var nLogging = log.Nesting;
            try
            {
                _vZCIMPTV.RecordClear();
                _vZCIMPTV.PutValue(ZCIMPTV.IDX_IMPMETH, ZCIMPTV.IMPMETH_AllData, true);
                _vZCIMPTV.PutValue(ZCIMPTV.IDX_FISCYR, FiscalYear, true);
                _vZCIMPTV.PutValue(ZCIMPTV.IDX_FISCPERD, IsAdjustmentPeriod ? 14.ToString("00") : FiscalPeriod, true);
                _vZCIMPTV.PutValue(ZCIMPTV.IDX_CNTIMP, ZCIMPTV.CNTIMP_BuildContainer, false);
                // Unlike LoadImportFiles, this does not call Process. It browses the list that the
                // view already holds.
                _vZCIMPTV.Browse(string.Empty, true);
                var iReady = 0;
                var iNotReady = 0;
                var iNa = 0;
                var bFileFound = false;
                while (_vZCIMPTV.Fetch())
                {
                    bFileFound = true;
                    if (log.Level == Logging.LogLevel.Detail)
                    {
                        // The first record fetched still has all three counters at zero. That
                        // record gets the heading and the header flag for ViewRecord.
                        var bFirstHit = iReady == 0 && iNotReady == 0 && iNa == 0;
                        if (bFirstHit)
                        {
                            log.Append(string.Empty);
                            log.Append(Properties.Resources.MSG_FILES_LEFT_AFTER_IMPORT);
                        }
                        log.ViewRecord(_vZCIMPTV.View, ZCIMPTV.RecordTitles, ZCIMPTV.RecordIdxs,bFirstHit);
                    }
                    // Any other value is shown in the detail listing but not counted.
                    switch (Convert.ToInt16(_vZCIMPTV.GetValue(ZCIMPTV.IDX_IMPORTYN)))
                    {
                        case ZCIMPTV.IMPORTYN_No:
                            iNotReady++;
                            break;
                        case ZCIMPTV.IMPORTYN_Yes:
                            iReady++;
                            break;
                        case ZCIMPTV.IMPORTYN_NA:
                            iNa++;
                            break;
                    }
                }
                if (!bFileFound)
                {
                    return;
                }
                log.Append(string.Empty);
                if (iReady > 0)
                {
                    log.Append(string.Format(Properties.Resources.MSG_FILES_READY_FOR_IMPORT , iReady ));
                }
                if (iNotReady > 0)
                {
                    log.Append(string.Format(Properties.Resources.MSG_FILES_NOT_READY_FOR_IMPORT, iNotReady),EventLogEntryType.Warning);
                }
                if (iNa > 0)
                {
                    log.Append(string.Format(Properties.Resources.MSG_FILES_NA_FOR_IMPORT, iNa), EventLogEntryType.Warning);
                }
            }
            catch (Exception ex)
            {
                log.Append(_vZCIMPTV.View.Session, "LogImportFiles", ex);
            }
            finally
            {
                log.Nesting = nLogging;
            }
        }
        /// <summary>
        /// Imports every exported file for the target company. A blank company id counts as success
        /// with nothing done. Files matching each ZC.ExportFilter pattern are moved from
        /// ExportFolder to the host folder "&lt;company&gt;\ZCIMPORT". The views are reopened, the
        /// import view builds and imports the ready files, and what is left is logged. The finally
        /// block always closes the views and restores the nesting.
        /// </summary>
        public bool Import(AccpacLink targetLink, Logging log)
        {
            if (targetLink.IsBlankCompanyId)
            {
                return true;
            }
            var nLogging = log.Nesting;
            try
            {
                _dFiscalCalendars.Clear();
                log.Append(string.Empty);
                if (!targetLink.IsAppActive("ZC", "56A"))
                {
                    log.Append(string.Format(Properties.Resources.MSG_ZC_NOT_ACTIVE, "56A", targetLink.Session.CompanyID),EventLogEntryType.Error);
                    return false;
                }
                if (string.IsNullOrEmpty(ExportFolder))
                {
                    log.Append(string.Format(Properties.Resources.ERROR_CANNOT_BE_BLANK, "Export Folder"), EventLogEntryType.Error);
                    return false;
                }
                // Unlike Export, Import does not create a missing folder, because then there is
                // nothing to import.
                if (!Directory.Exists(ExportFolder))
                {
                    log.Append(string.Format(Properties.Resources.ERROR_NOT_EXIST, "Export Folder"), EventLogEntryType.Error);
                    return false;
                }
                if (string.IsNullOrEmpty(FiscalYear))
                {
                    log.Append(string.Format(Properties.Resources.ERROR_CANNOT_BE_BLANK, "Fiscal Year"), EventLogEntryType.Error);
                    return false;
                }
                if (string.IsNullOrEmpty(FiscalPeriod))
                {
                    log.Append(string.Format(Properties.Resources.ERROR_CANNOT_BE_BLANK, "Fiscal Period"), EventLogEntryType.Error);
                    return false;
                }
                // The views must be open before ReadFiscalCalendar, which uses _vZCEXPTV for its
                // blank-year message.
                OpenViews(targetLink);
                if (! ReadFiscalCalendar(targetLink, FiscalYear, log))
                {
                    return false;
                }
                log.Nesting++;
                log.Append(string.Format(Properties.Resources.MSG_STARTED,string.Format(Properties.Resources.MSG_IMPORTING,targetLink.Session.CompanyID)));
                var sImportFolder = Helper.AppendPath(targetLink.Session.CompanyID, "ZCIMPORT");
                var iFilesImported = 0;
                // Each filter pattern gets its own nesting level. The level is lowered again after
                // that pattern's files are done.
                foreach (string sFileTypeFilter in ZC.ExportFilter)
                {
                    log.Nesting++;
                    foreach (string sFilename in Directory.GetFiles(ExportFolder, sFileTypeFilter))
                    {
                        var sImportFilepath = Helper.AppendPath(ExportFolder, sFilename);
                        if (log.Level == Logging.LogLevel.Detail)
                        {
                            log.Append(string.Format(Properties.Resources.MSG_STARTED, string.Format(Properties.Resources.MSG_IMPORTING_FILE, sImportFilepath, targetLink.Session.CompanyID)));
                        }
                        // An exception from the transfer ends the whole import in the catch block,
                        // before the local file is deleted. Files already moved stay on the host.
                        targetLink.Session.TransferFiles(tagFileLocation.FILE_ON_CLIENT, sImportFilepath, tagFileLocation.FILE_ON_HOST, sImportFolder);
                        // The local copy is deleted only after its transfer returned, so a later
                        // run does not copy the same file again.
                        File.Delete(sImportFilepath);
                        iFilesImported++;
                        if (log.Level == Logging.LogLevel.Detail)
                        {
                            log.Append(string.Format(Properties.Resources.MSG_SUCCEEDED, string.Format(Properties.Resources.MSG_IMPORTING_FILE, sImportFilepath, targetLink.Session.CompanyID)));
                        }
                    }
                    log.Nesting--;
                }
                log.Nesting++;
                log.Append(string.Format(Properties.Resources.MSG_FILES_IMPORTED, iFilesImported, targetLink.Session.CompanyID) );

                // Relog On To Determine Files That Are Ready For ZCIMPORT To Process.
                CloseViews();
                OpenViews(targetLink);
                // With no files copied there is nothing to load. LogImportFiles still reports
                // whatever the view lists.
                if (iFilesImported > 0)
                {
                    if (LoadImportFiles(log))
                    {
                        // CNTIMP_Import switches Process from listing to actually importing the
                        // ready files loaded just above.
                        _vZCIMPTV.PutValue(ZCIMPTV.IDX_CNTIMP, ZCIMPTV.CNTIMP_Import, false);
                        _vZCIMPTV.Process();
                    }
                }
                LogImportFiles(log);
                log.Nesting--;
                log.Append(string.Format(Properties.Resources.MSG_SUCCEEDED, string.Format(Properties.Resources.MSG_IMPORTING, targetLink.Session.CompanyID)));
                return true;
            }
            catch (Exception ex)
            {
                log.Append(targetLink.Session, "Import", ex);
                log.Nesting = nLogging;
                log.Append(string.Format(Properties.Resources.MSG_FAILED, string.Format(Properties.Resources.MSG_IMPORTING, targetLink.Session.CompanyID)));
                return false;
            }
            finally
            {
                CloseViews();
                log.Nesting = nLogging;
            }
        }

        /// <summary>
        /// Reads the GL options record through a handle that lives only for this call. It returns
        /// field 23 plus one as text, for example 57 gives "58". A blank company id gives "0".
        /// Every failure, including a missing record, is thrown again with a single message, and
        /// the handle is still closed.
        /// </summary>
        public string GetNextGLBatch(AccpacLink targetLink, Logging log)
        {
            if (targetLink.IsBlankCompanyId)
            {
                return "0";
            }

            var nLogging = log.Nesting;
            var vGLOPT = new AccpacViewHandle("GL0005");
            try
            {
                vGLOPT.Open(targetLink.CompanyDbLink);
                if (!vGLOPT.Fetch())
                {
                    throw new Exception("General Ledger Options record does not exist.");
                }
                return Convert.ToString(Convert.ToInt32(vGLOPT.GetValue(23)) + 1);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Cannot determine the next General Ledger Batch Number. Error={0}", ex.Message));
            }
            finally
            {
                vGLOPT.Close();
                log.Nesting = nLogging;
            }
        }
        /// <summary>
        /// Treats a batch as active when its status (field 8) is one of the five codes tested. Any
        /// other code means the batch is skipped, or it does not block a range post.
        /// </summary>
        private bool IsBatchActive(AccpacViewHandle vGLBCTL)
        {
            var sBatchStatus = vGLBCTL.GetValue(8).ToString();
            if(sBatchStatus == "1" || sBatchStatus == "8" // Hold
                || sBatchStatus == "6" // Invalid
                || sBatchStatus == "A" // Posting in progress
                || sBatchStatus == "9") // Ready to post
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Warns when the posting view's field 5 comes back as 1 after Process.
        /// </summary>
        private void LogErrorBatchCreated(AccpacViewHandle vGLJPST, Logging log)
        {
            if(Convert.ToInt16(vGLJPST.GetValue(5).ToString()) == 1)
            {
                log.Append(Properties.Resources.WARNING_GL_ERROR_BATCH_CREATED, EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Marks every eligible batch from batchFrom to batchTo as ready to post, then posts the
        /// whole range in one call. The comparison is on the batch number as a string. Returns
        /// false when an active batch of another kind stops it.
        /// </summary>
        private  bool PostGLBatchRange(AccpacLink targetLink, Logging log, string batchFrom, string batchTo)
        {
            var nLogging = log.Nesting;
            log.Nesting++;
            var vGLBCTL = new AccpacViewHandle("GL0008");
            var vGLJPST = new AccpacViewHandle("GL0030");
            try
            {
                vGLBCTL.Open(targetLink.CompanyDbLink);
                vGLJPST.Open(targetLink.CompanyDbLink);
                // The range filter quotes both ends, so the batch numbers are compared as strings
                // against field 1. The browse starts at batchFrom.
                string sFilter = string.Format("{0}>=\"{1}\" AND {0}<=\"{2}\"", vGLBCTL.Field(1).Name, batchFrom, batchTo);
                vGLBCTL.PutValue(1, batchFrom, false);
                vGLBCTL.Browse(sFilter, true);
                var lReadyBatches = new List<string>();
                while (vGLBCTL.Fetch())
                {
                    // Only field 7 equal to "3" with status "1" goes on to the ready list. Active
                    // batches with other statuses keep them.
                    if (vGLBCTL.GetValue(7).ToString() == "3")
                    {
                        if (!IsBatchActive(vGLBCTL))
                        {
                            continue;
                        }
                        if (!vGLBCTL.GetValue(8).ToString().Equals("1"))
                        {
                            // Leave as hold
                            continue;
                        }
                    }
                    else
                    {
                        // A batch of any other kind that is still active inside the range stops
                        // the method with a warning before any batch is flagged or posted, because
                        // a range post would include it.
                        if (IsBatchActive(vGLBCTL))
                        {
                            log.Append(string.Format(Properties.Resources.WARNING_ACTIVE_GL_BATCH, vGLBCTL.GetValue(1), vGLBCTL.Field(4).Name, vGLBCTL.GetValue(4), Application.ProductName), EventLogEntryType.Warning);
                            return false;
                        }
                        continue;
                    }
                    // Batch numbers are gathered first and updated in a second pass, so the browse
                    // cursor is not disturbed by updates while it is being fetched.
                    lReadyBatches.Add(vGLBCTL.GetValue(1).ToString());
                }
                foreach (var sBatch in lReadyBatches)
                {
                    // Each batch is reread by its number before its status is changed to "9", so
                    // the update applies to that exact record.
                    vGLBCTL.PutValue(1, sBatch, false);
                    vGLBCTL.Read();
                    if (log.Level == Logging.LogLevel.Detail)
                    {
                        log.Append(string.Format(Properties.Resources.MSG_SETTING_GL_BATCH_READY_TO_POST, vGLBCTL.GetValue(1)));
                    }
                    vGLBCTL.PutValue(8, "9", true); // Must set batchstatus to ready before posting otherwise Posting Batches ZCGLPST will not recognize Account Entry batches.
                    vGLBCTL.Update();  // Set batch status to Ready to Post
                }

                // A single Process posts the whole range, using the provisional flag from the
                // settings.
                vGLJPST.PutValue(3, batchFrom, true);
                vGLJPST.PutValue(4, batchTo, true);
                vGLJPST.PutValue(2, ProvisionalPost ? (short)1 : (short)0, true);
                log.Append(string.Format(Properties.Resources.MSG_POSTING_GL_BATCH_RANGE, vGLJPST.Field(2).PresentationStrings.FieldString, batchFrom, batchTo));
                vGLJPST.Process();
                LogErrorBatchCreated(vGLJPST, log);
            }
            catch(Exception ex)
            {
                // Any failure is thrown again as a single exception, after the finally block
                // closes both views. PostGLBatches catches it and logs it.
                throw new Exception(string.Format("PostGLBatchRange failed. Error={0}", ex.Message));
            }
            finally
            {
                vGLJPST.Close();
                vGLBCTL.Close();
                log.Nesting = nLogging;
            }
            return true;
        }

        /// <summary>
        /// Posts one batch only when it exists, its field 4 is "ZC" and its status is "1". Any
        /// other batch is skipped silently. The post is always non-provisional. Failures are thrown
        /// again with the method name.
        /// </summary>
        private void PostGLBatch(AccpacLink targetLink, Logging log, string batch)
        {
            var nLogging = log.Nesting;
            var vGLBCTL = new AccpacViewHandle("GL0008");
            var vGLJPST = new AccpacViewHandle("GL0030");
            
            try
            {
                vGLBCTL.Open(targetLink.CompanyDbLink);
                vGLJPST.Open(targetLink.CompanyDbLink);
                vGLBCTL.RecordClear();
                vGLBCTL.PutValue(1, batch, false);
                if (!vGLBCTL.Read()) { return; }
                if (!vGLBCTL.GetValue(4).ToString().Equals("ZC")) { return; }
                if (!vGLBCTL.GetValue(8).ToString().Equals("1")) { return; }
                if (log.Level == Logging.LogLevel.Detail)
                {
                    log.Append(string.Format(Properties.Resources.MSG_SETTING_GL_BATCH_READY_TO_POST, vGLBCTL.GetValue(1)));
                }
                vGLBCTL.PutValue(8, "9", true); // Must set batchstatus to ready before posting otherwise Posting Batches ZCGLPST will not recognize Account Entry batches.
                vGLBCTL.Update();  // Set batch status to Ready to Post
                vGLJPST.PutValue(3, batch, true);
                vGLJPST.PutValue(4, batch, true);
                vGLJPST.PutValue(2, (short)0, true);
                log.Append(string.Format(Properties.Resources.MSG_POSTING_GL_BATCH, vGLJPST.Field(2).PresentationStrings.FieldString, batch));
                vGLJPST.Process();
                LogErrorBatchCreated(vGLJPST, log);
            }
            catch(Exception ex)
            {
                throw new Exception(string.Format("PostGLBatch failed. Error={0}", ex.Message));
            }
            finally
            {
                vGLJPST.Close();
                vGLBCTL.Close();
                log.Nesting = nLogging;
            }
        }
        /// <summary>
        /// Posts, on the target, the batches from startingBatch on whose field 7 is "3" and whose
        /// status is "1". A blank company id, or PostGL turned off, counts as success with nothing
        /// posted. Separate mode posts one batch at a time and checks cancel before each one. Range
        /// mode posts from the first to the last batch found. Exceptions are logged and return
        /// false.
        /// </summary>
        public bool PostGLBatches(AccpacLink targetLink, Logging log, string startingBatch)
        {
            if (targetLink.IsBlankCompanyId)
            {
                return true;
            }
            var nLogging = log.Nesting;
            log.Nesting++;
            log.Append(string.Empty);
            // This early return skips the try block, so the nesting is restored here by hand.
            if (!PostGL)
            {
                log.Append(Properties.Resources.MSG_POST_GL_BATCHES_NOT_SELECTED);
                log.Nesting = nLogging;
                return true;
            }
            var vGLBCTL = new AccpacViewHandle("GL0008");
            try
            {
                log.Append(string.Format(Properties.Resources.MSG_STARTED, string.Format(Properties.Resources.MSG_POSTING,targetLink.Session.CompanyID)));
                vGLBCTL.Open(targetLink.CompanyDbLink);
                vGLBCTL.PutValue(1, startingBatch, false);
                // The filter keeps only field 7 equal to "3" and field 8 equal to "1". Its values
                // are not quoted, unlike the range filter.
                string sFilter = string.Format("({0}={1}) AND ({2}={3})", vGLBCTL.Field(7).Name, "3", vGLBCTL.Field(8).Name, "1");
                vGLBCTL.Browse(sFilter, true);
                var dBatches = new Dictionary<string, string>();
                while (vGLBCTL.Fetch())
                {
                    // Batch number maps to field 4. In separate mode the batches are posted in
                    // fetch order.
                    dBatches.Add(vGLBCTL.GetValue(1).ToString(), vGLBCTL.GetValue(4).ToString());
                }
                if (dBatches.Count > 0)
                {
                    if (PostHowToGL == PostBatchesHowInGL.Separately)
                    {
                        foreach (var batch in dBatches)
                        {
                            if (log.CancelButtonPressed)
                            {
                                return false;
                            }
                            PostGLBatch(targetLink, log, batch.Key);
                        }
                    }
                    else
                    {
                        // The range runs from the first to the last batch in fetch order.
                        // PostGLBatchRange then re-browses that span, which can take in batches
                        // this filter left out.
                        var firstBatch = dBatches.First();
                        var lastBatch = dBatches.Last();
                        if (!PostGLBatchRange(targetLink, log, firstBatch.Key, lastBatch.Key))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    log.Nesting++;
                    log.Append(Properties.Resources.MSG_NO_GL_BATCHES_TO_POST);
                    log.Nesting--;
                }
                log.Append(string.Format(Properties.Resources.MSG_SUCCEEDED, string.Format(Properties.Resources.MSG_POSTING, targetLink.Session.CompanyID)));
                return true;
            }
            catch (Exception ex)
            {
                log.Append(targetLink.Session, "PostGLBatches", ex);
                log.Nesting = nLogging;
                log.Append(string.Format(Properties.Resources.MSG_FAILED, string.Format(Properties.Resources.MSG_POSTING, targetLink.Session.CompanyID)));
                return false;
            }
            finally
            {
                vGLBCTL.Close();
                log.Nesting = nLogging;
            }
        }

        #region subtypes
        /// <summary>
        /// Range posts all found batches in one request. Separately posts them one by one.
        /// </summary>
        public enum PostBatchesHowInGL
        {
            Range, Separately
        }
        /// <summary>
        /// The year and number of periods read from CS0002. ExportSource uses Periods to reject a
        /// shifted period that the source year does not have.
        /// </summary>
        internal class FiscalCalendar
        {
            public FiscalCalendar()
            {
                Year = 0;
                Periods = 0;
            }
            public int Year
            {
                get; set;
            }
            public int Periods
            {
                get; set;
            }
        }
        #endregion
    }
}

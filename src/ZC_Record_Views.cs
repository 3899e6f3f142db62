/*
 * Holds constant field layouts for four record views and one export file pattern, with no behavior
 * of its own. Each view class pairs an identifier string with field index constants numbered from
 * 1. Where a field takes coded values, the class also declares the Int16 codes it accepts. A
 * class's identifier and indexes belong together, so an index means something only inside its own
 * class. ZCIMPTV also has two parallel arrays that map display titles to field indexes.
 */
using System;

namespace AutomateGLConsolidation
{
    #region ZCESPHV

    /// <summary>
    /// Indexes run from 1 to 64 in steps of one with no gaps, so the highest index equals the
    /// number of fields declared here.
    /// </summary>
    public class ZCESPHV
    {
        /// <summary>
        /// Identifier string that goes with the indexes below. The same index names appear in other
        /// classes at different numbers: IDX_EXPMETH is 15 here but 3 in ZCEXPTV and 12 in ZCIMPTV.
        /// </summary>
        public const string		ROTOID          = "ZC0001";
        public const Int32      IDX_PROCESS     = 1;
        public const Int32      IDX_DESCR       = 2;
        public const Int32      IDX_SRCID       = 3;
        public const Int32      IDX_SELMETH     = 4;
        public const Int32      IDX_SPECSEG     = 5;
        public const Int32      IDX_SEGNUM      = 6;
        public const Int32      IDX_SEGFR       = 7;
        public const Int32      IDX_SEGTO       = 8;
        public const Int32      IDX_USEMAP      = 9;
        public const Int32      IDX_MAPERR      = 10;
        public const Int32      IDX_MAPACCT     = 11;
        public const Int32      IDX_MAPTRNSF    = 12;
        public const Int32      IDX_MAPTBL      = 13;
        public const Int32      IDX_CONSBUD     = 14;
        public const Int32      IDX_EXPMETH     = 15;
        public const Int32      IDX_TXDESC      = 16;
        public const Int32      IDX_SUBSRC      = 17;
        public const Int32      IDX_TRSRCLEDG   = 18;
        public const Int32      IDX_DSRCLEDG    = 19;
        public const Int32      IDX_DSRCTYPE    = 20;
        public const Int32      IDX_PERDOFFS    = 21;
        public const Int32      IDX_EXPTRANS    = 22;
        public const Int32      IDX_EXPACCTS    = 23;
        public const Int32      IDX_EXPACTACC   = 24;
        public const Int32      IDX_ACTINACT    = 25;
        public const Int32      IDX_EXPSRC      = 26;
        public const Int32      IDX_EXPSEGS     = 27;
        public const Int32      IDX_EXPBUDS     = 28;
        public const Int32      IDX_EXPBUD1     = 29;
        public const Int32      IDX_EXPBUD2     = 30;
        public const Int32      IDX_EXPBUD3     = 31;
        public const Int32      IDX_EXPBUD4     = 32;
        public const Int32      IDX_EXPBUD5     = 33;
        public const Int32      IDX_EXPBDFRYR   = 34;
        public const Int32      IDX_EXPBDTOYR   = 35;
        public const Int32      IDX_EXPMAP      = 36;
        public const Int32      IDX_EORIGAUD    = 37;
        public const Int32      IDX_CZRTRANS    = 38;
        public const Int32      IDX_MAXTRANS    = 39;
        public const Int32      IDX_TRANBALACC  = 40;
        public const Int32      IDX_MULTICURN   = 41;
        public const Int32      IDX_EXPOTHCUR   = 42;
        public const Int32      IDX_OVRRIDEMC   = 43;
        public const Int32      IDX_MCSW        = 44;
        public const Int32      IDX_SPECSW      = 45;
        public const Int32      IDX_EXPCURRID   = 46;
        public const Int32      IDX_RATETYPE    = 47;
        public const Int32      IDX_XCHGPROF    = 48;
        public const Int32      IDX_XCHGLOS     = 49;
        public const Int32      IDX_BUDRATTYP   = 50;
        public const Int32      IDX_UNITBALACC  = 51;
        public const Int32      IDX_TDATEUSE    = 52;
        public const Int32      IDX_BDATEUSE    = 53;
        public const Int32      IDX_RUNTEDIT    = 54;
        public const Int32      IDX_LASTYR      = 55;
        public const Int32      IDX_LASTPERD    = 56;
        public const Int32      IDX_EXPSEQNO    = 57;
        public const Int32      IDX_LOCALEXP    = 58;
        public const Int32      IDX_TRANSCURN   = 59;
        public const Int32      IDX_EXPACTOPT   = 60;
        public const Int32      IDX_EXPTRANOPT  = 61;
        public const Int32      IDX_EXPOPTFLD   = 62;
        public const Int32      IDX_EXPCSOFDS   = 63;
        public const Int32      IDX_EXPACCTGRP  = 64;

        /// <summary>
        /// A length of 8 for the process field, not a field position, so it must not be used as an
        /// index.
        /// </summary>
        public const Int32		LEN_PROCESS     = 8;
        /// <summary>
        /// Export method codes 0 through 3, declared Int16 unlike the Int32 indexes. For example, 0
        /// is net changes and 3 is balances.
        /// </summary>
        public const Int16      EXPMETH_NetChanges                      = 0;
        public const Int16      EXPMETH_TransactionsByPostingSequence   = 1;
        public const Int16      EXPMETH_TransactionsByFiscalperiod      = 2;
        public const Int16      EXPMETH_Balances                        = 3;
    }

    #endregion

    #region ZCEXPTV

    /// <summary>
    /// Twenty fields numbered one after another from 1. Several names repeat ones in ZCESPHV at
    /// other positions, such as IDX_EXPOPTFLD at 12 here and 62 there.
    /// </summary>
    public class ZCEXPTV
    {
        public const string		ROTOID          = "ZC0007";
        public const Int32      IDX_PROCESS     = 1;
        public const Int32      IDX_DESCR       = 2;
        public const Int32      IDX_EXPMETH     = 3;
        public const Int32      IDX_EXPDIR      = 4;
        public const Int32      IDX_UNITID      = 5;
        public const Int32      IDX_EXPACCTS    = 6;
        public const Int32      IDX_EXPSRC      = 7;
        public const Int32      IDX_EXPSEGS     = 8;
        public const Int32      IDX_EXPBUDS     = 9;
        public const Int32      IDX_EXPTRANS    = 10;
        public const Int32      IDX_EXPMAP      = 11;
        public const Int32      IDX_EXPOPTFLD   = 12;
        public const Int32      IDX_EXPCSOFDS   = 13;
        public const Int32      IDX_EXPACCTGRP  = 14;
        public const Int32      IDX_PSEQFR      = 15;
        public const Int32      IDX_PSEQTO      = 16;
        public const Int32      IDX_FISCYR      = 17;
        public const Int32      IDX_FISCPERD    = 18;
        public const Int32      IDX_CURNDATE    = 19;
        public const Int32      IDX_TRANSDATE   = 20;
    }

    #endregion

    #region ZCIMPTV

    /// <summary>
    /// Fields run from 1 to 38. The class also holds the coded values some of them take and a title
    /// table for showing a subset of them.
    /// </summary>
    public class ZCIMPTV
    {
        public const string		ROTOID                  = "ZC0008";
        public const Int32      IDX_PROCESS             = 1;
        public const Int32      IDX_UNITID              = 2;
        public const Int32      IDX_EXPSEQNO            = 3;
        /// <summary>
        /// The export and import sequence numbers sit in adjacent fields 3 and 4, separate from the
        /// export sequence range at 15 and 16.
        /// </summary>
        public const Int32      IDX_IMPSEQNO            = 4;
        public const Int32      IDX_IMPMETH             = 5;
        public const Int32      IDX_FISCYR              = 6;
        public const Int32      IDX_FISCPERD            = 7;
        public const Int32      IDX_CANIMPORT           = 8;
        public const Int32      IDX_IMPORTYN            = 9;
        public const Int32      IDX_DESCR               = 10;
        public const Int32      IDX_UNITCURN            = 11;
        public const Int32      IDX_EXPMETH             = 12;
        public const Int32      IDX_EXPYR               = 13;
        public const Int32      IDX_EXPPERD             = 14;
        public const Int32      IDX_EXPSEQFR            = 15;
        public const Int32      IDX_EXPSEQTO            = 16;
        public const Int32      IDX_EXPDUPLIC           = 17;
        public const Int32      IDX_IMPSEGS             = 18;
        public const Int32      IDX_IMPSRC              = 19;
        public const Int32      IDX_IMPACCTS            = 20;
        public const Int32      IDX_IMPBUDS             = 21;
        public const Int32      IDX_IMPTRANS            = 22;
        public const Int32      IDX_IMPMAP              = 23;
        public const Int32      IDX_STIMPORT            = 24;
        public const Int32      IDX_STACCTS             = 25;
        public const Int32      IDX_STSRC               = 26;
        public const Int32      IDX_STSEGS              = 27;
        public const Int32      IDX_STBUDS              = 28;
        public const Int32      IDX_STTRANS             = 29;
        public const Int32      IDX_CNTIMP              = 30;
        public const Int32      IDX_IMPOFDS             = 31;
        public const Int32      IDX_STOFDS              = 32;
        public const Int32      IDX_IMPACTOPT           = 33;
        public const Int32      IDX_IMPTRANOPT          = 34;
        public const Int32      IDX_STCSOFDS            = 35;
        public const Int32      IDX_IMPCSOFDS           = 36;
        public const Int32      IDX_STACCTGRPS          = 37;
        public const Int32      IDX_IMPACCTGRP          = 38;

        /// <summary>
        /// Only one import method code is declared here; 4 stands for all data.
        /// </summary>
        public const Int16      IMPMETH_AllData         = 4;
        /// <summary>
        /// The CNTIMP_ codes take 0 or 1. The IMPORTYN_ codes below add a third value, 2, for not
        /// applicable.
        /// </summary>
        public const Int16      CNTIMP_BuildContainer   = 0;
        public const Int16      CNTIMP_Import           = 1;

        public const Int16      IMPORTYN_No             = 0;
        public const Int16      IMPORTYN_Yes            = 1;
        public const Int16      IMPORTYN_NA             = 2;

        /// <summary>
        /// Parallel to RecordIdxs: position i in both arrays describes one field, so both must keep
        /// the same length (nine) and order. For example, position 0 pairs "Can Import" with
        /// IDX_CANIMPORT, field 8, and position 3 pairs "Export Sequence" with IDX_EXPSEQNO, field
        /// 3. "Year" and "Period" point to the fiscal fields 6 and 7, not to the export year and
        /// period at 13 and 14.
        /// </summary>
        public static readonly string[] RecordTitles = { "Can Import", "Import", "Unit ID", "Export Sequence", "Process ID", "Currency",
                                                         "Export Method", "Year", "Period" };

        /// <summary>
        /// Listed in display order, not field order, so the sequence is 8, 9, 2, 3, 1, 11, 12, 6,
        /// 7. Adding a title means inserting its index at the same position here.
        /// </summary>
        public static readonly int[]  RecordIdxs = { IDX_CANIMPORT, IDX_IMPORTYN, IDX_UNITID, IDX_EXPSEQNO, IDX_PROCESS,
                                 IDX_UNITCURN, IDX_EXPMETH,  IDX_FISCYR, IDX_FISCPERD };
    }

    #endregion

    #region ZCSEQSV

    /// <summary>
    /// Six fields numbered from 1. Unlike the other views it declares no coded values or lengths.
    /// </summary>
    public class ZCSEQSV
    {
        public const string		ROTOID          = "ZC0011";
        public const Int32      IDX_RECID       = 1;
        public const Int32      IDX_EXPSEQNR    = 2;
        public const Int32      IDX_IMPSEQNR    = 3;
        public const Int32      IDX_FISCYR      = 4;
        public const Int32      IDX_FISCPERD    = 5;
        public const Int32      IDX_LASTPSEQ    = 6;
    }

    #endregion

    #region ZC

    /// <summary>
    /// The file patterns of the export files that the ZC0007 process writes
    /// (COMPANY_PROCESS_YYYYPP.ZCE), which Import sends to the consolidation company.
    /// </summary>
    public static class ZC
    {
        /// <summary>
        /// An array of wildcard patterns holding one entry, which matches any file name ending in
        /// .ZCE. The extension alone decides the match, so the COMPANY_PROCESS_YYYYPP part of a
        /// name is not checked by this pattern.
        /// </summary>
        public static readonly string[] ExportFilter = { "*.ZCE" };
    }

    #endregion

}

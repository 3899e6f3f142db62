/*
 * Wraps one view, chosen by the ROTOID given at construction, and forwards record and field calls
 * to it. Open on a database link must run first: every other member except Close goes through
 * View, which is null until Open and again after Close.
 */
using AccpacCOMAPI;

namespace AutomateGLConsolidation
{
   /// <summary>
   /// A view named by its ROTOID, opened on a company database link.
   /// </summary>
   public class AccpacViewHandle
   {
      private readonly string _rotoId;

      public AccpacViewHandle(string sRotoId)
      {
         _rotoId = sRotoId;
      }

      public AccpacView View { get; private set; }

      /// <summary>
      /// Calling Open again replaces View with a newly opened view of the same ROTOID on the given
      /// link.
      /// </summary>
      public void Open(AccpacDBLink dbLink)
      {
         View = dbLink.OpenView(_rotoId);
      }

      /// <summary>
      /// Safe when the view was never opened.
      /// </summary>
      public void Close()
      {
         View = null;
      }

      public void RecordClear()
      {
         View.RecordClear();
      }

      public void PutValue(int iIndex, object value, bool bVerify)
      {
         View.Field(iIndex).PutValue(value, bVerify);
      }

      public object GetValue(int iIndex)
      {
         return View.Field(iIndex).Value;
      }

      public AccpacViewField Field(int iIndex)
      {
         return View.Field(iIndex);
      }

      public bool Read()
      {
         return View.Read();
      }

      public void Browse(string sFilter, bool bAscending)
      {
         View.Browse(sFilter, bAscending);
      }

      public bool Fetch()
      {
         return View.Fetch();
      }

      public void Process()
      {
         View.Process();
      }

      public void Update()
      {
         View.Update();
      }
   }
}

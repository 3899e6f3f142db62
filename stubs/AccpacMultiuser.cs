// Stand-in for the host program Sage 300 ERP: resource locks, kept as files under the root so
// that a lock held by one process refuses every other session until it is released.
using System.IO;

namespace AccpacCOMAPI
{
   public class AccpacMultiuser
   {
      private readonly AccpacSession _session;

      internal AccpacMultiuser(AccpacSession session)
      {
         _session = session;
      }

      private static string LockFile(string sResource)
      {
         return AccpacHost.HostPath(Path.Combine("locks", sResource + ".lck"));
      }

      /// <summary>
      /// Locks are always exclusive here, whatever bExclusive holds.
      /// </summary>
      public tagMultiuserStatus LockRsc(string sResource, bool bExclusive)
      {
         var sFile = LockFile(sResource);
         Directory.CreateDirectory(Path.GetDirectoryName(sFile));
         try
         {
            using (var writer = new StreamWriter(new FileStream(sFile, FileMode.CreateNew)))
            {
               writer.Write(_session.SessionId);
            }
            return tagMultiuserStatus.MLTIMULTIUSERSTATUS_OK;
         }
         catch (IOException)
         {
            return tagMultiuserStatus.MLTIMULTIUSERSTATUS_LOCKED;
         }
      }

      /// <summary>
      /// Releases the lock only when this session holds it.
      /// </summary>
      public void UnlockRsc(string sResource)
      {
         var sFile = LockFile(sResource);
         if (File.Exists(sFile) && File.ReadAllText(sFile) == _session.SessionId)
         {
            File.Delete(sFile);
         }
      }
   }
}

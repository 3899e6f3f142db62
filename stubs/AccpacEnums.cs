// Stand-in for the host program Sage 300 ERP: the status codes that the program compares with.
namespace AccpacCOMAPI
{
   public enum tagMultiuserStatus
   {
      MLTIMULTIUSERSTATUS_OK,
      MLTIMULTIUSERSTATUS_LOCKED
   }

   public enum tagViewReturnCode
   {
      VIEW_SUCCESS,
      VIEW_ERROR
   }

   public enum tagFileLocation
   {
      FILE_ON_HOST,
      FILE_ON_CLIENT
   }
}

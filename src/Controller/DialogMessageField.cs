/*
 * Supplies Korean texts for DevExpress message boxes. A localizer overrides the OK, Yes and No
 * button captions, and two static classes hand out matching message bodies and captions for
 * access-denied, program-exit and save-complete dialogs.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Localization;
using System.Windows;

namespace DALSARIO.Controller
{
    #region 공통 LayerMessageField
    public class MyDXMessageBoxLocalizer : DXMessageBoxLocalizer
    {
        protected override void PopulateStringTable()
        {
            // The base table is filled first, so every other string keeps its default and only
            // these three entries are replaced.
            base.PopulateStringTable();
            AddString(DXMessageBoxStringId.Ok, "확인");
            AddString(DXMessageBoxStringId.Yes, "예");
            AddString(DXMessageBoxStringId.No, "아니오");
        }
    }
    #endregion

    #region 공통 DialogMessage
    public static class DialogMessage
    {
        /// <summary>
        /// Each message is a private static field exposed only through a getter, and it has a
        /// caption with the same purpose in DialogCaption, for example SaveMsg with SaveCaption.
        /// </summary>
        private static string ERRMSG01 = "접근 권한이 없습니다.";
        public static string AuthErrorMsg
        {
            get
            {
                return ERRMSG01;
            }
        }

        private static string SYSTEMMSG01 = "프로그램을 종료합니다.";
        public static string ProgramCloseMsg
        {
            get
            {
                return SYSTEMMSG01;
            }
        }
        private static string SYSTEMMSG02 = "정상적으로 저장되었습니다!";
        public static string SaveMsg
        {
            get
            {
                return SYSTEMMSG02;
            }
        }
    }
    #endregion

    #region 공통 DialogCaption
    public static class DialogCaption
    {
        private static string ERRCAPTION01 = "접근 권한 에러";
        public static string AuthErrorCaption
        {
            get
            {
                return ERRCAPTION01;
            }
        }

        private static string SYSTEMCaption01 = "프로그램 종료";
        public static string ProgramCloseCaption
        {
            get
            {
                return SYSTEMCaption01;
            }
        }
        private static string SYSTEMCaption02 = "저장"; 
        public static string SaveCaption
        {
            get
            {
                return SYSTEMCaption02;
            }
        }
    }
    #endregion
}

/*
 * Keeps a menu tree in memory. Each menu holds its text, a list of sub menus of the same type,
 * menu items that open screens by screen id, and web links with their text, address and token. The
 * three lists are created empty with the menu and handed out by reference, so callers build the
 * tree by adding to them directly. Nothing here sorts the entries or checks for duplicates.
 * MenuByName looks up one level of sub menus by their text.
 */
using System.Collections.Generic;

namespace galriTia
{
    /// <summary>
    /// A menu: its sub menus, the screens it opens and the web links shown under it.
    /// </summary>
    public class calsavikSCRColl_Menu
    {
        private string mMenuText;
        /// <summary>
        /// Sub menus can nest to any depth, but each level is searched only through its own
        /// MenuByName.
        /// </summary>
        private List<calsavikSCRColl_Menu> mSubMenu = new List<calsavikSCRColl_Menu>();
        private List<calsavikSCR_MenuItem> mMenuItems = new List<calsavikSCR_MenuItem>();
        private List<calsavikSCR_WebLinks> mWebLinks = new List<calsavikSCR_WebLinks>();

        public calsavikSCRColl_Menu(string sMenuText)
        {
            mMenuText = sMenuText;
        }

        public string MenuText
        {
            get { return mMenuText; }
        }

        public List<calsavikSCRColl_Menu> SubMenu
        {
            get { return mSubMenu; }
        }

        public List<calsavikSCR_MenuItem> MenuItems
        {
            get { return mMenuItems; }
        }

        public List<calsavikSCR_WebLinks> WebLinks
        {
            get { return mWebLinks; }
        }

        // the sub menu with this text, or null
        public calsavikSCRColl_Menu MenuByName(string sMenuText)
        {
            // This is a linear scan in list order with case-sensitive equality. With duplicate
            // texts the first one added wins, and a sub menu of a sub menu is never found from
            // here.
            foreach (calsavikSCRColl_Menu sub in mSubMenu)
            {
                if (sub.MenuText == sMenuText)
                {
                    return sub;
                }
            }
            return null;
        }

        public class calsavikSCR_WebLinks
        {
            /// <summary>
            /// These are set once in the constructor and have no setters, so a web link cannot
            /// change after it is created.
            /// </summary>
            private string mLinkText;
            private string mWebLink;
            private string mToken;

            public calsavikSCR_WebLinks(string sLinkText, string sWebLink, string sToken)
            {
                mLinkText = sLinkText;
                mWebLink = sWebLink;
                mToken = sToken;
            }

            public string LinkText
            {
                get { return mLinkText; }
            }

            public string WebLink
            {
                get { return mWebLink; }
            }

            public string Token
            {
                get { return mToken; }
            }
        }
    }

    /// <summary>
    /// A menu entry that opens a screen.
    /// </summary>
    public class calsavikSCR_MenuItem
    {
        private string mCaption;
        private string mScreenID;

        public calsavikSCR_MenuItem(string sCaption, string sScreenID)
        {
            mCaption = sCaption;
            mScreenID = sScreenID;
        }

        public string Caption
        {
            get { return mCaption; }
        }

        public string ScreenID
        {
            get { return mScreenID; }
        }
    }
}

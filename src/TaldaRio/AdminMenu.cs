namespace TaldaRio
{
    /// <summary>
    /// The in-game admin menu; while it is open, no container takes input.
    /// </summary>
    public static class AdminMenu
    {
        private static IAdminMenuCategory openCategory;

        public static bool IsShowing()
        {
            return openCategory != null;
        }

        public static void Open(IAdminMenuCategory category)
        {
            Close();
            openCategory = category;
            category.OnOpen();
        }

        public static void Close()
        {
            if (openCategory != null)
            {
                IAdminMenuCategory closing = openCategory;
                openCategory = null;
                closing.OnClose();
            }
        }
    }
}

using UnityEngine;

/// <summary>
/// 遊戲共用功能
/// </summary>
internal static class UG
{
    public static bool IsDebug
    {
        get { return Debug.isDebugBuild; }
    }

    public static void DeleteThisObject(GameObject obj, bool bImmediate)
    {
        if (bImmediate)
        {
            Object.DestroyImmediate(obj);
        }
        else
        {
            Object.Destroy(obj);
        }
    }

    public static class DebugLog
    {
        /// <summary>
        /// 記錄錯誤: one line naming the sender's type and the error
        /// </summary>
        public static void AddErrLog(object sender, System.Exception err)
        {
            Debug.LogError(sender.GetType().Name + ": " + err.GetType().Name + ": " + err.Message);
        }
    }

    public static class GameMgr
    {
        private static readonly CMidCardManager m_MidCardManager = new CMidCardManager();

        public static CMidCardManager MidCardManager
        {
            get { return m_MidCardManager; }
        }
    }

    public static class g_Func
    {
        /// <summary>
        /// Depth-first search of parent's descendants by name; null when none.
        /// </summary>
        public static GameObject FindObjChild(GameObject parent, string name)
        {
            for (int i = 0; i < parent.transform.childCount; i++)
            {
                GameObject child = parent.transform.GetChild(i).gameObject;
                GameObject found = child.name == name ? child : FindObjChild(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// That child's T; null when the child or the component is missing.
        /// </summary>
        public static T GetChildComponent<T>(GameObject parent, string name) where T : Component
        {
            GameObject child = FindObjChild(parent, name);
            return child != null ? child.GetComponent<T>() : null;
        }
    }
}

/*
 * Finds a descendant by name and can fetch a component from it. FindTheChild first tries
 * Transform.Find under goParent, then recurses into each child in index order and returns the
 * first match. GetTheChildComponent builds on it and returns null when no child matches.
 */
using UnityEngine;

/// <summary>
/// 工具类
/// </summary>
public static class GameTool
{
    /// <summary>
    /// 查找子物体（任意层级，包括未激活的）
    /// </summary>
    /// <param name="goParent">父物体</param>
    /// <param name="childName">子物体名称</param>
    /// <returns></returns>
    public static Transform FindTheChild(GameObject goParent, string childName)
    {
        // Transform.Find only checks direct children, or follows a slash path, before the search
        // descends.
        Transform searchTrans = goParent.transform.Find(childName);
        if (searchTrans == null)
        {
            for (int i = 0; i < goParent.transform.childCount; i++)
            {
                // The search is depth-first, so a deep match inside an earlier child wins over a
                // shallow match in a later child.
                searchTrans = FindTheChild(goParent.transform.GetChild(i).gameObject, childName);
                if (searchTrans != null)
                {
                    return searchTrans;
                }
            }
        }
        return searchTrans;
    }

    /// <summary>
    /// 获取子物体上的组件
    /// </summary>
    /// <typeparam name="T">组件类型</typeparam>
    /// <param name="goParent">父物体</param>
    /// <param name="childName">子物体名称</param>
    /// <returns></returns>
    public static T GetTheChildComponent<T>(GameObject goParent, string childName) where T : Component
    {
        Transform searchTrans = FindTheChild(goParent, childName);
        if (searchTrans != null)
        {
            return searchTrans.GetComponent<T>();
        }
        return null;
    }
}

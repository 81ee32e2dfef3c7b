using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    // 인스턴스에 접근하기 위한 프로퍼티 - static 이므로 공유됨
    public static T GetInstance
    {
        get
        {
            // The first access finds an instance already in the scene and caches it.
            if (sInstance == null)
            {
                // 타입으로 검색하여 인스턴스 대입
                sInstance = (T)FindObjectOfType(typeof(T));
            }
            // 그럼에도 인스턴스가 없으면 새로 생성
            if (sInstance == null)
            {
                // When none exists, one is created on the shared "_Singleton" object.
                Create();
            }
            return sInstance;
        }
    }

    protected static T sInstance;

    private static void Create()
    {
        // 이미 레벨에 있는 것을 참조하므로 검색하여 hierary에 붙이지 않도록 조정
        if (GameObject.Find("_Singleton"))
        {
            // Reusing one named object keeps every singleton component on a single GameObject.
            GameObject Obj = GameObject.Find("_Singleton");
            sInstance = Obj.AddComponent<T>();
        }
        else
        {
            GameObject Obj = new GameObject("_Singleton");
            sInstance = Obj.AddComponent<T>();
        }
    }
}

/*
 * Keeps one object alive across scenes. On Android it passes an Escape key press to the SuperSDK
 * exit call along with this object's name. The public onExit methods take a string message.
 */
using UnityEngine;
using System.Diagnostics;

public class AndroidBack : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	/**
	 * 初始化游戏对象实例
	 */
	void Awake()
	{
		//让游戏对象在转场景的时候不会被销毁
		DontDestroyOnLoad(transform.gameObject);
	}
	
	// Update is called once per frame
	void Update () 
    {
		ExitApptutti ();
	}


    private  void ExitApptutti(){

        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                com.dataeye.apptutti.supersdk.SuperSDK.getInstance().exit(transform.name);
            }


        }
    }

    /**
	 * 退出取消
	 */ 
    public void  onExitCancel(string message)
    {
        UnityEngine.Debug.Log("Exit game cancel");

    }
    /* 
     * 退出游戏 
     */
    public void onExitComplete(string message)
    {


        // Only the message "0" quits, first through Application.Quit and then by killing the
        // process; any other non-null text only logs.
        if (message.Equals("0"))
        {
            Application.Quit();


            Process.GetCurrentProcess().Kill();


        }
        else
        {
            UnityEngine.Debug.Log("Exit");


        }
    }





}

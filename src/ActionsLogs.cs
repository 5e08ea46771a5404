using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 * The scripts keeps logs of the interactions that the user had in his experience and outputs them in the end.
 * It is called through the rayCastFunctions script.
 
*/

public static class ActionsLogs
{

    static ArrayList logs = new ArrayList();
    public static int UID;

    static ArrayList allLogs = new ArrayList();
    public static void keepLog(string log)
    {
        

        logs.Add("LOG| " + log);
    }
    public static ArrayList getLogs()
    {
        allLogs.AddRange(logs);
        ArrayList retToWrite = new ArrayList();
        retToWrite.AddRange(logs);
        logs.Clear();
        return retToWrite;
    }

}

/*
 * Holds one mail message for a computer. It stores the message id, sender, subject, body and type,
 * plus the assignment manager and definition that are filled in when the type is Assignment.
 */
using UnityEngine;

[System.Serializable]
public class EmailStruct
{
	public Computer computer;
	public int emailId;
	public TypeEnum type;
	public string fromWho;
	public string subject;
	public string body;

	public AssignmentManager assignmentManager;
	public AssignmentDef assignmentDef;

	public bool IsAssignment
	{
		get
		{
			return type == TypeEnum.Assignment;
		}
	}
	
	public bool IsNormal
	{
		get
		{
			return type == TypeEnum.Normal;
		}
	}

    public bool IsHelp
    {
        get
        {
            return type == TypeEnum.Help;
        }
    }
	

	public enum TypeEnum
	{
		Normal,
		Assignment,
        Help
	}
}

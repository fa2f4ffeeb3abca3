/*
 * Cmd2Rc_ExecCommand sends one command string and receives a boolean flag together with a text
 * string.
 */
namespace MMO.Common.Operations
{
    public class Cmd2Rc_ExecCommand : BaseOperation
    {
        public class Request : OperationData
        {
			public string m_command;
        }

        public class Response : OperationData
        {
			public bool m_bIsCorrect;
			public string m_text;
        }

        public override EType OpType { get { return EType.Cmd2Rc_ExecCommand; } }
    }
}

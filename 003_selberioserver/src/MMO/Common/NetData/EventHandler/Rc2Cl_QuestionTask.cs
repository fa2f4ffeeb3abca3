/*
 * Event data holding a question text and an id kept as a string.
 */
using System;

namespace MMO.Common.NetData
{
    public class Rc2Cl_QuestionTask : Data
    {
        public String m_guid;
        public String m_text;
           
        public override EDataType Type
        {
            get { return EDataType.Rc2Cl_QuestionTask; }
        }

        /// <summary>
        /// Both strings default to empty, so neither field is null after default construction.
        /// </summary>
        public Rc2Cl_QuestionTask()
            : this("", "")
        {
        }

        public Rc2Cl_QuestionTask(string guid, string text)
        {
            m_guid = guid;
            m_text = text;
        }
    }
}

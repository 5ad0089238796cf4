namespace MyGame
{
    /// <summary>
    /// One question as AnswerForm shows it. CorrectId is 1-based (1 = A .. 4 = D), as the answer
    /// buttons' ids, while the table's CorrectId is 0-based.
    /// </summary>
    public class AnswerData
    {
        public AnswerData(DRQuestionQueue question, bool hasFree)
        {
            Subject = (SubjectType)question.Type;
            Title = question.Title;
            A = question.A;
            B = question.B;
            C = question.C;
            D = question.D;
            CorrectId = question.CorrectId + 1;
            HasFreeProp = hasFree;
        }

        public SubjectType Subject
        {
            get;
            private set;
        }

        public string Title
        {
            get;
            private set;
        }

        public string A
        {
            get;
            private set;
        }

        public string B
        {
            get;
            private set;
        }

        public string C
        {
            get;
            private set;
        }

        public string D
        {
            get;
            private set;
        }

        public int CorrectId
        {
            get;
            private set;
        }

        /// <summary>
        /// Whether this question may use one prop for free.
        /// </summary>
        public bool HasFreeProp
        {
            get;
            set;
        }
    }
}

/*
 * Two plain generic holders, one with eleven positional values and one with nineteen. Each value
 * is set once through the constructor and exposed as a read-only ItemN property. System has no
 * Tuple with these arities, so the names do not clash with System.Tuple.
 */
using System;

namespace BrateFen.Services.UserServices
{
    // The registration payloads carry more values than System.Tuple holds; serialized as Item1..ItemN.
    public class Tuple<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>
    {
        /// <summary>
        /// The setters are private, so values are fixed once the object is built. Equals is not
        /// overridden, so two holders with the same values compare unequal, because equality is by
        /// reference.
        /// </summary>
        public T1 Item1 { get; private set; }
        public T2 Item2 { get; private set; }
        public T3 Item3 { get; private set; }
        public T4 Item4 { get; private set; }
        public T5 Item5 { get; private set; }
        public T6 Item6 { get; private set; }
        public T7 Item7 { get; private set; }
        public T8 Item8 { get; private set; }
        public T9 Item9 { get; private set; }
        public T10 Item10 { get; private set; }
        public T11 Item11 { get; private set; }

        /// <summary>
        /// Arguments map one-to-one by position, item1 to Item1 and so on. No value is checked, so
        /// null references pass through.
        /// </summary>
        public Tuple(T1 item1, T2 item2, T3 item3, T4 item4, T5 item5, T6 item6, T7 item7, T8 item8, T9 item9, T10 item10, T11 item11)
        {
            Item1 = item1;
            Item2 = item2;
            Item3 = item3;
            Item4 = item4;
            Item5 = item5;
            Item6 = item6;
            Item7 = item7;
            Item8 = item8;
            Item9 = item9;
            Item10 = item10;
            Item11 = item11;
        }
    }

    /// <summary>
    /// The same shape as the eleven-value holder with eight more items. The two types are
    /// unrelated, so one cannot be passed where the other is expected.
    /// </summary>
    public class Tuple<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16, T17, T18, T19>
    {
        public T1 Item1 { get; private set; }
        public T2 Item2 { get; private set; }
        public T3 Item3 { get; private set; }
        public T4 Item4 { get; private set; }
        public T5 Item5 { get; private set; }
        public T6 Item6 { get; private set; }
        public T7 Item7 { get; private set; }
        public T8 Item8 { get; private set; }
        public T9 Item9 { get; private set; }
        public T10 Item10 { get; private set; }
        public T11 Item11 { get; private set; }
        public T12 Item12 { get; private set; }
        public T13 Item13 { get; private set; }
        public T14 Item14 { get; private set; }
        public T15 Item15 { get; private set; }
        public T16 Item16 { get; private set; }
        public T17 Item17 { get; private set; }
        public T18 Item18 { get; private set; }
        public T19 Item19 { get; private set; }

        /// <summary>
        /// Argument order is the only link between a value and its ItemN name, so callers must pass
        /// all nineteen values in the order the reader of the payload expects.
        /// </summary>
        public Tuple(T1 item1, T2 item2, T3 item3, T4 item4, T5 item5, T6 item6, T7 item7, T8 item8, T9 item9, T10 item10, T11 item11, T12 item12, T13 item13, T14 item14, T15 item15, T16 item16, T17 item17, T18 item18, T19 item19)
        {
            Item1 = item1;
            Item2 = item2;
            Item3 = item3;
            Item4 = item4;
            Item5 = item5;
            Item6 = item6;
            Item7 = item7;
            Item8 = item8;
            Item9 = item9;
            Item10 = item10;
            Item11 = item11;
            Item12 = item12;
            Item13 = item13;
            Item14 = item14;
            Item15 = item15;
            Item16 = item16;
            Item17 = item17;
            Item18 = item18;
            Item19 = item19;
        }
    }
}

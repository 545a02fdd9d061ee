// Stand-in for the print-preview engine C1.C1PreviewClient (outside code that cannot be had): lengths and units.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace C1.C1PreviewClient
{
    /// <summary>
    /// What a length refers to while it is evaluated: the boxes of the objects around it and the
    /// document's default unit. Lengths evaluate to document units (1/300 inch); NaN means unknown.
    /// </summary>
    internal abstract class LengthContext
    {
        public abstract double Reference(ReferenceEnum reference, DimensionEnum dimension);

        public abstract double ToDocument(double value, UnitTypeEnum units);
    }

    /// <summary>
    /// The parsed form of a <see cref="Unit"/>.
    /// </summary>
    internal abstract class LengthBase
    {
        /// <param name="axis">Width for horizontal lengths, Height for vertical ones.</param>
        internal abstract double Evaluate(LengthContext context, DimensionEnum axis);
    }

    /// <summary>
    /// The size the content of the object needs.
    /// </summary>
    internal class LengthAuto : LengthBase
    {
        internal override double Evaluate(LengthContext context, DimensionEnum axis)
        {
            return double.NaN;
        }
    }

    internal class LengthAbs : LengthBase
    {
        public LengthAbs(double value, UnitTypeEnum units)
        {
            Value = value;
            Units = units;
        }

        public double Value { get; }

        public UnitTypeEnum Units { get; }

        internal override double Evaluate(LengthContext context, DimensionEnum axis)
        {
            return context.ToDocument(Value, Units);
        }
    }

    /// <summary>
    /// A dimension of another object; Elements holds the referred object (a ReferenceEnum).
    /// </summary>
    internal class LengthRef : LengthBase
    {
        public LengthRef(DimensionEnum dimension, object[] elements)
        {
            Dimension = dimension;
            Elements = elements;
        }

        public DimensionEnum Dimension { get; }

        public object[] Elements { get; }

        internal override double Evaluate(LengthContext context, DimensionEnum axis)
        {
            return context.Reference((ReferenceEnum)Elements[0], Dimension == DimensionEnum.Default ? axis : Dimension);
        }
    }

    /// <summary>
    /// An expression in postfix order: operands (numbers and lengths) and the operator markers.
    /// "25%parent.width" is { 25, parent.width, Percent }.
    /// </summary>
    internal class LengthExp : LengthBase
    {
        public static readonly object Add = new object();
        public static readonly object Sub = new object();
        public static readonly object Mul = new object();
        public static readonly object Div = new object();
        /// <summary>a Percent b: a percent of the length b.</summary>
        public static readonly object Percent = new object();
        public static readonly object UnMinus = new object();
        public static readonly object UnPlus = new object();
        public static readonly object Bracket = new object();
        public static readonly object EmptyArg = new object();
        public static readonly object Min = new object();
        public static readonly object Max = new object();

        /// <summary>
        /// A function (Min or Max) of the last OperandCount operands.
        /// </summary>
        internal class OpFunction
        {
            public OpFunction(object functionAlg, int operandCount)
            {
                FunctionAlg = functionAlg;
                OperandCount = operandCount;
            }

            public object FunctionAlg { get; }

            public int OperandCount { get; }
        }

        public LengthExp(object[] elements)
        {
            Elements = elements;
        }

        public object[] Elements { get; }

        internal override double Evaluate(LengthContext context, DimensionEnum axis)
        {
            // Each stack entry is a value and whether it is a length (else a plain number).
            Stack<KeyValuePair<double, bool>> stack = new Stack<KeyValuePair<double, bool>>();
            Func<double> popLength = () =>
            {
                KeyValuePair<double, bool> v = stack.Pop();
                return v.Value ? v.Key : context.ToDocument(v.Key, UnitTypeEnum.Default);
            };
            foreach (object e in Elements)
            {
                if (e is double)
                    stack.Push(new KeyValuePair<double, bool>((double)e, false));
                else if (e is LengthBase)
                    stack.Push(new KeyValuePair<double, bool>(((LengthBase)e).Evaluate(context, axis), true));
                else if (e is Unit)
                    stack.Push(new KeyValuePair<double, bool>(((Unit)e).AsUnit.Evaluate(context, axis), true));
                else if (e == Add || e == Sub)
                {
                    double b = popLength(), a = popLength();
                    stack.Push(new KeyValuePair<double, bool>(e == Add ? a + b : a - b, true));
                }
                else if (e == Mul || e == Div || e == Percent)
                {
                    KeyValuePair<double, bool> b = stack.Pop(), a = stack.Pop();
                    double r = e == Mul ? a.Key * b.Key : e == Div ? a.Key / b.Key : a.Key * b.Key / 100;
                    stack.Push(new KeyValuePair<double, bool>(r, a.Value || b.Value));
                }
                else if (e == UnMinus || e == UnPlus)
                {
                    KeyValuePair<double, bool> a = stack.Pop();
                    stack.Push(new KeyValuePair<double, bool>(e == UnMinus ? -a.Key : a.Key, a.Value));
                }
                else if (e is OpFunction)
                {
                    OpFunction f = (OpFunction)e;
                    double r = popLength();
                    for (int i = 1; i < f.OperandCount; i++)
                        r = f.FunctionAlg == Min ? Math.Min(r, popLength()) : Math.Max(r, popLength());
                    stack.Push(new KeyValuePair<double, bool>(r, true));
                }
                else
                    throw new InvalidOperationException("Bad length expression element.");
            }
            return popLength();
        }
    }

    /// <summary>
    /// A point whose coordinates are lengths.
    /// </summary>
    internal struct UnitPoint
    {
        public UnitPoint(Unit x, Unit y)
        {
            X = x;
            Y = y;
        }

        public Unit X { get; }

        public Unit Y { get; }
    }

    /// <summary>
    /// A length: absolute ("5doc", "1.50pt", "0"), auto, or an expression over the sizes and
    /// positions of the parent, the previous and next siblings and the object itself
    /// ("100%parent", "25.5%parent.width", "parent.width-next.width", "prev.right"). A default
    /// (unset) Unit has no length.
    /// </summary>
    internal struct Unit
    {
        private readonly LengthBase length;

        internal Unit(LengthBase length)
        {
            this.length = length;
        }

        public Unit(string text)
            : this(new Parser(text).Parse())
        {
        }

        public Unit(double value, UnitTypeEnum units)
            : this(new LengthAbs(value, units))
        {
        }

        /// <summary>
        /// percent of the given dimension of the referred object.
        /// </summary>
        public Unit(double percent, ReferenceEnum reference, DimensionEnum dimension)
            : this(new LengthExp(new object[] { percent, new LengthRef(dimension, new object[] { reference }), LengthExp.Percent }))
        {
        }

        public static implicit operator Unit(string text)
        {
            return new Unit(text);
        }

        public static readonly Unit Auto = new Unit(new LengthAuto());

        /// <summary>
        /// The width of a thin line.
        /// </summary>
        public static readonly Unit LineWidth = new Unit(0.5, UnitTypeEnum.Point);

        public bool IsAuto
        {
            get { return length is LengthAuto; }
        }

        /// <summary>
        /// True for a Unit that was never given a length.
        /// </summary>
        internal bool IsEmpty
        {
            get { return length == null; }
        }

        public UnitTypeEnum Units
        {
            get { return length is LengthAbs ? ((LengthAbs)length).Units : UnitTypeEnum.Document; }
        }

        public LengthBase AsUnit
        {
            get { return length; }
        }

        /// <summary>
        /// Parses a length into postfix form.
        /// </summary>
        private class Parser
        {
            private readonly string text;
            private int pos;
            private readonly List<object> output = new List<object>();

            public Parser(string text)
            {
                this.text = text.Trim().ToLowerInvariant();
            }

            public LengthBase Parse()
            {
                if (text == "auto")
                    return new LengthAuto();
                ParseSum();
                SkipSpaces();
                if (pos < text.Length)
                    throw new FormatException("Bad length: " + text);
                if (output.Count == 1 && output[0] is double)
                    return new LengthAbs((double)output[0], UnitTypeEnum.Default);
                if (output.Count == 1)
                    return (LengthBase)output[0];
                return new LengthExp(output.ToArray());
            }

            private void SkipSpaces()
            {
                while (pos < text.Length && text[pos] == ' ')
                    pos++;
            }

            private bool Take(char symbol)
            {
                SkipSpaces();
                if (pos < text.Length && text[pos] == symbol)
                {
                    pos++;
                    return true;
                }
                return false;
            }

            private void ParseSum()
            {
                ParseProduct();
                while (true)
                {
                    if (Take('+'))
                    {
                        ParseProduct();
                        output.Add(LengthExp.Add);
                    }
                    else if (Take('-'))
                    {
                        ParseProduct();
                        output.Add(LengthExp.Sub);
                    }
                    else
                        return;
                }
            }

            private void ParseProduct()
            {
                ParseUnary();
                while (true)
                {
                    if (Take('*'))
                    {
                        ParseUnary();
                        output.Add(LengthExp.Mul);
                    }
                    else if (Take('/'))
                    {
                        ParseUnary();
                        output.Add(LengthExp.Div);
                    }
                    else
                        return;
                }
            }

            private void ParseUnary()
            {
                if (Take('-'))
                {
                    ParseUnary();
                    output.Add(LengthExp.UnMinus);
                }
                else if (Take('+'))
                {
                    ParseUnary();
                    output.Add(LengthExp.UnPlus);
                }
                else if (Take('('))
                {
                    ParseSum();
                    if (!Take(')'))
                        throw new FormatException("Bad length: " + text);
                }
                else
                    ParsePrimary();
            }

            private string Word()
            {
                int start = pos;
                while (pos < text.Length && char.IsLetter(text[pos]))
                    pos++;
                return text.Substring(start, pos - start);
            }

            private void ParsePrimary()
            {
                SkipSpaces();
                int start = pos;
                while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.'))
                    pos++;
                if (pos == start)
                {
                    output.Add(ParseReference());
                    return;
                }
                double value = double.Parse(text.Substring(start, pos - start), CultureInfo.InvariantCulture);
                if (pos < text.Length && text[pos] == '%')
                {
                    pos++;
                    output.Add(value);
                    output.Add(pos < text.Length && char.IsLetter(text[pos])
                        ? ParseReference()
                        : new LengthRef(DimensionEnum.Default, new object[] { ReferenceEnum.Parent }));
                    output.Add(LengthExp.Percent);
                    return;
                }
                string unit = Word();
                switch (unit)
                {
                    case "":
                        output.Add(value);
                        break;
                    case "doc":
                        output.Add(new LengthAbs(value, UnitTypeEnum.Document));
                        break;
                    case "pt":
                        output.Add(new LengthAbs(value, UnitTypeEnum.Point));
                        break;
                    case "px":
                        output.Add(new LengthAbs(value, UnitTypeEnum.Pixel));
                        break;
                    default:
                        throw new FormatException("Bad unit in length: " + text);
                }
            }

            // "parent", "prev.left", "width" (of the object itself)...
            private LengthRef ParseReference()
            {
                string word = Word();
                ReferenceEnum reference;
                if (Enum.TryParse(word, true, out reference) && word != "")
                {
                    if (pos < text.Length && text[pos] == '.')
                    {
                        pos++;
                        return new LengthRef(ParseDimension(Word()), new object[] { reference });
                    }
                    return new LengthRef(DimensionEnum.Default, new object[] { reference });
                }
                return new LengthRef(ParseDimension(word), new object[] { ReferenceEnum.Self });
            }

            private DimensionEnum ParseDimension(string word)
            {
                DimensionEnum dimension;
                if (word == "" || !Enum.TryParse(word, true, out dimension) || dimension == DimensionEnum.Default)
                    throw new FormatException("Bad length: " + text);
                return dimension;
            }
        }
    }
}

namespace BelneVel.KrlInterpreter.Processing
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using Landalia.Logging;
    using MotionExecution;
    using MotionExecution.Types;

    /// <summary>
    /// Represents a 4x4 matrix.
    /// </summary>
    [DebuggerDisplay("{DebuggerDisplay, nq}")]
    public struct Matrix
    {
        #region Private Variables

        /// <summary>
        /// Tolerance for the length of a vector to be <c>1</c>.
        /// </summary>
        private const Double Tolerance = 1e-5;

        /// <summary>
        /// nx.
        /// </summary>
        private Double nx;

        /// <summary>
        /// ny.
        /// </summary>
        private Double ny;

        /// <summary>
        /// nz.
        /// </summary>
        private Double nz;

        /// <summary>
        /// nw.
        /// </summary>
        private Double nw;

        /// <summary>
        /// ox.
        /// </summary>
        private Double ox;

        /// <summary>
        /// oy.
        /// </summary>
        private Double oy;

        /// <summary>
        /// oz.
        /// </summary>
        private Double oz;

        /// <summary>
        /// ow.
        /// </summary>
        private Double ow;

        /// <summary>
        /// ax.
        /// </summary>
        private Double ax;

        /// <summary>
        /// ay.
        /// </summary>
        private Double ay;

        /// <summary>
        /// az.
        /// </summary>
        private Double az;

        /// <summary>
        /// aw.
        /// </summary>
        private Double aw;

        /// <summary>
        /// px.
        /// </summary>
        private Double px;

        /// <summary>
        /// py.
        /// </summary>
        private Double py;

        /// <summary>
        /// pz.
        /// </summary>
        private Double pz;

        /// <summary>
        /// pw.
        /// </summary>
        private Double pw;

        /// <summary>
        /// True if this instance is identity.
        /// </summary>
        private Boolean isInitializedIdentity;

        /// <summary>
        /// True if this instance is orthogonal.
        /// </summary>
        private Boolean isOrthogonal;

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="Matrix"/> struct.
        /// </summary>
        /// <param name="nx">The nx.</param>
        /// <param name="ny">The ny.</param>
        /// <param name="nz">The nz.</param>
        /// <param name="nw">The nw.</param>
        /// <param name="ox">The ox.</param>
        /// <param name="oy">The oy.</param>
        /// <param name="oz">The oz.</param>
        /// <param name="ow">The ow.</param>
        /// <param name="ax">The ax.</param>
        /// <param name="ay">The ay.</param>
        /// <param name="az">The az.</param>
        /// <param name="aw">The aw.</param>
        /// <param name="px">The px.</param>
        /// <param name="py">The py.</param>
        /// <param name="pz">The pz.</param>
        /// <param name="pw">The pw.</param>
        public Matrix(
            Double nx, Double ny, Double nz, Double nw,
            Double ox, Double oy, Double oz, Double ow,
            Double ax, Double ay, Double az, Double aw,
            Double px, Double py, Double pz, Double pw)
            : this()
        {
            this.nx = nx;
            this.ny = ny;
            this.nz = nz;
            this.nw = nw;

            this.ox = ox;
            this.oy = oy;
            this.oz = oz;
            this.ow = ow;

            this.ax = ax;
            this.ay = ay;
            this.az = az;
            this.aw = aw;

            this.px = px;
            this.py = py;
            this.pz = pz;
            this.pw = pw;

            // Marks the fields as real values. Only the default struct, with this flag false,
            // stands for the identity.
            this.isInitializedIdentity = true;

            this.isOrthogonal = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Matrix"/> struct.
        /// </summary>
        /// <param name="n">Column N.</param>
        /// <param name="o">Column O.</param>
        /// <param name="a">Column A.</param>
        /// <param name="p">Column P.</param>
        public Matrix(Vector3 n, Vector3 o, Vector3 a, Vector3 p)
            : this()
        {
            this.nx = n.X;
            this.ny = n.Y;
            this.nz = n.Z;
            // Vector inputs build an affine matrix: the w row is 0,0,0,1, whatever W the vectors
            // carry.
            this.nw = 0.0D;

            this.ox = o.X;
            this.oy = o.Y;
            this.oz = o.Z;
            this.ow = 0.0D;

            this.ax = a.X;
            this.ay = a.Y;
            this.az = a.Z;
            this.aw = 0.0D;

            this.px = p.X;
            this.py = p.Y;
            this.pz = p.Z;
            this.pw = 1.0D;

            this.isInitializedIdentity = true;

            this.isOrthogonal = false;
        }

        /// <summary>
        /// Creates an identity matrix.
        /// </summary>
        /// <returns>An identity matrix.</returns>
        private static Matrix CreateIdentity()
        {
            // The object initialiser sets isOrthogonal, which the constructor always clears.
            return new Matrix(
                    1.0D, 0.0D, 0.0D, 0.0D,
                    0.0D, 1.0D, 0.0D, 0.0D,
                    0.0D, 0.0D, 1.0D, 0.0D,
                    0.0D, 0.0D, 0.0D, 1.0D)
                {
                    isInitializedIdentity = true,
                    isOrthogonal = true
                };
        }

        /// <summary>
        /// Gets the identity matrix.
        /// </summary>
        /// <value>The identity.</value>
        public static Matrix Identity { get; } = CreateIdentity();

        /// <summary>
        /// Gets a zero matrix.
        /// </summary>
        /// <returns>The zero matrix.</returns>
        public static Matrix Zero
        {
            // A Zero matrix is marked as initialised, so its all-zero fields are real values and
            // are not read as identity.
            get { return new Matrix { isInitializedIdentity = true }; }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the nx.
        /// </summary>
        /// <value>nx.</value>
        public Double Nx
        {
            get
            {
                // A default struct has all fields zero but means identity, so the diagonal getters
                // report 1. Off-diagonal getters can return the zero field directly.
                if (this.isInitializedIdentity)
                {
                    return this.nx;
                }

                return 1.0D;
            }

            set
            {
                // The first write materialises the identity, so the other diagonal entries become
                // 1 and not 0. Every setter marks the matrix non-orthogonal.
                if (!this.isInitializedIdentity)
                {
                    this.oy = this.az = this.pw = 1.0D;
                    this.isInitializedIdentity = true;
                }

                this.isOrthogonal = false;

                this.nx = value;
            }
        }

        /// <summary>
        /// Gets or sets the ny.
        /// </summary>
        /// <value>ny.</value>
        public Double Ny
        {
            get { return this.ny; }

            set
            {
                if (!this.isInitializedIdentity)
                {
                    this.nx = this.oy = this.az = this.pw = 1.0D;
                    this.isInitializedIdentity = true;
                }

                this.isOrthogonal = false;

                this.ny = value;
            }
        }

        /// <summary>
        /// Gets or sets the nz.
        /// </summary>
        /// <value>nz.</value>
        public Double Nz
        {
            get { return this.nz; }

            set
            {
                if (!this.isInitializedIdentity)
                {
                    this.nx = this.oy = this.az = this.pw = 1.0D;
                    this.isInitializedIdentity = true;
                }

                this.isOrthogonal = false;

                this.nz = value;
            }
        }

        /// <summary>
        /// Gets or sets the nw.
        /// </summary>
        /// <value>nw.</value>
        public Double Nw
        {
            get { return this.nw; }

            set
            {
                if (!this.isInitializedIdentity)
                {
                    this.nx = this.oy = this.az = this.pw = 1.0D;
                    this.isInitializedIdentity = true;
                }

                this.isOrthogonal = false;

                this.nw = value;
            }
        }

        /// <summary>
        /// Gets or sets the ox.
        /// </summary>
        /// <value>ox.</value>
        public Double Ox
        {
            get { return this.ox; }

            set
            {
                if (!this.isInitializedIdentity)
                {
                    this.nx = this.oy = this.az = this.pw = 1.0D;
                    this.isInitializedIdentity = true;
                }

                this.isOrthogonal = false;

                this.ox = value;
            }
        }

        /// <summary>
        /// Gets or sets the oy.
        /// </summary>
        /// <value>oy.</value>
        public Double Oy
        {
            get
            {
                if (this.isInitializedIdentity)
                {
                    return this.oy;
                }

                return 1.0D;
            }

            set
            {
                if (!this.isInitializedIdentity)
                {
                    this.nx = this.az = this.pw = 1.0D;
                    this.isInitializedIdentity = true;
                }

                this.isOrthogonal = false;

                this.oy = value;
            }
        }

        /// <summary>
        /// Gets or sets the oz.
        /// </summary>
        /// <value>oz.</value>
        public Double Oz
        {
            get { return this.oz; }

            set
            {
                if (!this.isInitializedIdentity)
                {
                    this.nx = this.oy = this.az = this.pw = 1.0D;
                    this.isInitializedIdentity = true;
                }

                this.isOrthogonal = false;

                this.oz = value;
            }
        }

        /// <summary>
        /// Gets or sets the ow.
        /// </summary>
        /// <value>ow.</value>
        public Double Ow
        {
            get { return this.ow; }

            set
            {
                if (!this.isInitializedIdentity)
                {
                    this.nx = this.oy = this.az = this.pw = 1.0D;
                    this.isInitializedIdentity = true;
                }

                this.isOrthogonal = false;

                this.ow = value;
            }
        }

        /// <summary>
        /// Gets or sets the ax.
        /// </summary>
        /// <value>ax.</value>
        public Double Ax
        {
            get { return this.ax; }

            set
            {
                if (!this.isInitializedIdentity)
                {
                    this.nx = this.oy = this.az = this.pw = 1.0D;
                    this.isInitializedIdentity = true;
                }

                this.isOrthogonal = false;

                this.ax = value;
            }
        }

        /// <summary>
        /// Gets or sets the ay.
        /// </summary>
        /// <value>ay.</value>
        public Double Ay
        {
            get { return this.ay; }

            set
            {
                if (!this.isInitializedIdentity)
                {
                    this.nx = this.oy = this.az = this.pw = 1.0D;
                    this.isInitializedIdentity = true;
                }

                this.isOrthogonal = false;

                this.ay = value;
            }
        }

        /// <summary>
        /// Gets or sets the az.
        /// </summary>
        /// <value>az.</value>
        public Double Az
        {
            get
            {
                if (this.isInitializedIdentity)
                {
                    return this.az;
                }

                return 1.0D;
            }

            set
            {
                if (!this.isInitializedIdentity)
                {
                    this.nx = this.oy = this.pw = 1.0D;
                    this.isInitializedIdentity = true;
                }

                this.isOrthogonal = false;

                this.az = value;
            }
        }

        /// <summary>
        /// Gets or sets the aw.
        /// </summary>
        /// <value>aw.</value>
        public Double Aw
        {
            get { return this.aw; }

            set
            {
                if (!this.isInitializedIdentity)
                {
                    this.nx = this.oy = this.az = this.pw = 1.0D;
                    this.isInitializedIdentity = true;
                }

                this.isOrthogonal = false;

                this.aw = value;
            }
        }

        /// <summary>
        /// Gets or sets the px.
        /// </summary>
        /// <value>px.</value>
        public Double Px
        {
            get { return this.px; }

            set
            {
                if (!this.isInitializedIdentity)
                {
                    this.nx = this.oy = this.az = this.pw = 1.0D;
                    this.isInitializedIdentity = true;
                }

                this.isOrthogonal = false;

                this.px = value;
            }
        }

        /// <summary>
        /// Gets or sets the py.
        /// </summary>
        /// <value>py.</value>
        public Double Py
        {
            get { return this.py; }

            set
            {
                if (!this.isInitializedIdentity)
                {
                    this.nx = this.oy = this.az = this.pw = 1.0D;
                    this.isInitializedIdentity = true;
                }

                this.isOrthogonal = false;

                this.py = value;
            }
        }

        /// <summary>
        /// Gets or sets the pz.
        /// </summary>
        /// <value>pz.</value>
        public Double Pz
        {
            get { return this.pz; }

            set
            {
                if (!this.isInitializedIdentity)
                {
                    this.nx = this.oy = this.az = this.pw = 1.0D;
                    this.isInitializedIdentity = true;
                }

                this.isOrthogonal = false;

                this.pz = value;
            }
        }

        /// <summary>
        /// Gets or sets the pw.
        /// </summary>
        /// <value>pw.</value>
        public Double Pw
        {
            get
            {
                if (this.isInitializedIdentity)
                {
                    return this.pw;
                }

                return 1.0D;
            }

            set
            {
                if (!this.isInitializedIdentity)
                {
                    this.nx = this.oy = this.az = 1.0D;
                    this.isInitializedIdentity = true;
                }

                this.isOrthogonal = false;

                this.pw = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is identity.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is identity; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsIdentity
        {
            get
            {
                // The default struct is identity and therefore orthogonal.
                if (!this.isInitializedIdentity)
                {
                    return true;
                }

                return this.nx == 1.0D && this.ny == 0.0D && this.nz == 0.0D && this.nw == 0.0D &&
                    this.ox == 0.0D && this.oy == 1.0D && this.oz == 0.0D && this.ow == 0.0D &&
                    this.ax == 0.0D && this.ay == 0.0D && this.az == 1.0D && this.aw == 0.0D &&
                    this.px == 0.0D && this.py == 0.0D && this.pz == 0.0D && this.pw == 1.0D;
            }
        }

        /// <summary>
        /// Gets the determinant.
        /// </summary>
        /// <value>The determinant.</value>
        public Double Determinant
        {
            get
            {
                if (!this.isInitializedIdentity)
                {
                    return 1.0D;
                }

                // When the bottom row is 0,0,0,1 the 4x4 determinant equals the 3x3 one, which is
                // cheaper to compute.
                if (this.nw == 0.0D && this.ow == 0.0D && this.aw == 0.0D && this.pw == 1.0D)
                {
                    return this.GetDeterminant();
                }

                return this.GetDeterminantFull();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is orthogonal.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is orthogonal; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsOrthogonal
        {
            get
            {
                if (!this.isInitializedIdentity)
                {
                    return true;
                }

                // All three columns must have unit length and be pairwise perpendicular within
                // Tolerance. The w entries are part of the dot products.
                Vector3 vn = this.GetN();
                if (Math.Abs(Vector3.Dot(vn, vn) - 1.0D) < Tolerance)
                {
                    Vector3 vo = this.GetO();

                    if (Math.Abs(Vector3.Dot(vo, vo) - 1.0D) < Tolerance)
                    {
                        Vector3 va = this.GetA();
                        if (Math.Abs(Vector3.Dot(va, va) - 1.0D) < Tolerance)
                        {
                            Double nox = Vector3.Dot(vn, vo);
                            Double noa = Vector3.Dot(vn, va);
                            Double oa = Vector3.Dot(vo, va);
                            if (Math.Abs(nox) < Tolerance && Math.Abs(noa) < Tolerance && Math.Abs(oa) < Tolerance)
                            {
                                // The result is cached in the field, so Invert can skip the test
                                // next time. On a copy, such as a readonly field, the cache is
                                // lost.
                                this.isOrthogonal = true;
                                return this.isOrthogonal;
                            }
                        }
                    }
                }

                this.isOrthogonal = false;
                return this.isOrthogonal;
            }
        }

        /// <summary>
        /// Gets the display value for the debugger.
        /// </summary>
        private String DebuggerDisplay
        {
            get { return String.Format(CultureInfo.InvariantCulture, "Px = {0}, Py = {1}, Pz = {2}", this.Px, this.Py, this.Pz); }
        }

        #endregion

        #region Index Accessor
        /// <summary>
        /// Indexer for the matrix
        /// </summary>
        /// <param name="index">number [0..15]</param>
        /// <value>The double.</value>
        public Double this[Int32 index]
        {
            get
            {
                // Index order is column-major: 0–3 are n, 4–7 are o, 8–11 are a, 12–15 are p.
                // Diagonal indices report 1 for the default struct.
                switch (index)
                {
                    case 0:
                        if (!this.isInitializedIdentity)
                        {
                            return 1.0D;
                        }

                        return this.nx;

                    case 1:
                        return this.ny;
                    case 2:
                        return this.nz;
                    case 3:
                        return this.nw;
                    case 4:
                        return this.ox;
                    case 5:
                        if (!this.isInitializedIdentity)
                        {
                            return 1.0D;
                        }

                        return this.oy;

                    case 6:
                        return this.oz;
                    case 7:
                        return this.ow;
                    case 8:
                        return this.ax;
                    case 9:
                        return this.ay;
                    case 10:
                        if (!this.isInitializedIdentity)
                        {
                            return 1.0D;
                        }

                        return this.az;

                    case 11:
                        return this.aw;
                    case 12:
                        return this.px;
                    case 13:
                        return this.py;
                    case 14:
                        return this.pz;
                    case 15:
                        if (!this.isInitializedIdentity)
                        {
                            return 1.0D;
                        }

                        return this.pw;

                    default:
                        throw new ArgumentOutOfRangeException("index");
                }
            }

            set
            {
                // The range check comes before materialising, so a bad index leaves a default
                // struct untouched.
                if (index < 0 || index > 15)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                if (!this.isInitializedIdentity)
                {
                    this.nx = this.oy = this.az = this.pw = 1.0D;
                    this.isInitializedIdentity = true;
                }

                switch (index)
                {
                    case 0:
                        this.nx = value;
                        break;
                    case 1:
                        this.ny = value;
                        break;
                    case 2:
                        this.nz = value;
                        break;
                    case 3:
                        this.nw = value;
                        break;

                    case 4:
                        this.ox = value;
                        break;
                    case 5:
                        this.oy = value;
                        break;
                    case 6:
                        this.oz = value;
                        break;
                    case 7:
                        this.ow = value;
                        break;

                    case 8:
                        this.ax = value;
                        break;
                    case 9:
                        this.ay = value;
                        break;
                    case 10:
                        this.az = value;
                        break;
                    case 11:
                        this.aw = value;
                        break;

                    case 12:
                        this.px = value;
                        break;
                    case 13:
                        this.py = value;
                        break;
                    case 14:
                        this.pz = value;
                        break;
                    case 15:
                        this.pw = value;
                        break;
                }

                this.isOrthogonal = false;
            }
        }

        #endregion //Index Accessor

        #region Static Methods

        /// <summary>
        /// Converts a KRL Frame to <see cref="Matrix" />
        /// </summary>
        /// <param name="position">The position</param>
        /// <returns>
        /// The <see cref="Matrix" />.
        /// </returns>
        public static Matrix FromKrlFrame(IFrame position)
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }

            Matrix frame = new Matrix();
            // Argument order is C, B, A because SetWpr reads X as the rotation about x. Missing
            // frame components count as 0.
            frame.SetWpr(new Vector3(position.C ?? 0.0D, position.B ?? 0.0D, position.A ?? 0.0D));
            frame.SetP(new Vector3(position.X ?? 0.0D, position.Y ?? 0.0D, position.Z ?? 0.0D));

            return frame;
        }

        /// <summary>
        /// Multiplies the specified matrix1.
        /// </summary>
        /// <param name="matrix1">The matrix1.</param>
        /// <param name="matrix2">The matrix2.</param>
        /// <returns>The product of the two matrices.</returns>
        public static Matrix Multiply(Matrix matrix1, Matrix matrix2)
        {
            // A default struct stands for identity, so the other operand is returned unchanged,
            // together with its flags.
            if (!matrix1.isInitializedIdentity)
            {
                return matrix2;
            }

            if (!matrix2.isInitializedIdentity)
            {
                return matrix1;
            }

            // Columns are n, o, a, p, and the w entry is the fourth row. Column j of the result is
            // matrix1 applied to column j of matrix2, so matrix2 acts first. Example: two pure
            // translations by (1,0,0) give a translation by (2,0,0).
            return new Matrix(matrix1.nx * matrix2.nx + matrix1.ox * matrix2.ny + matrix1.ax * matrix2.nz + matrix1.px * matrix2.nw,
                              matrix1.ny * matrix2.nx + matrix1.oy * matrix2.ny + matrix1.ay * matrix2.nz + matrix1.py * matrix2.nw,
                              matrix1.nz * matrix2.nx + matrix1.oz * matrix2.ny + matrix1.az * matrix2.nz + matrix1.pz * matrix2.nw,
                              matrix1.nw * matrix2.nx + matrix1.ow * matrix2.ny + matrix1.aw * matrix2.nz + matrix1.pw * matrix2.nw,
                              matrix1.nx * matrix2.ox + matrix1.ox * matrix2.oy + matrix1.ax * matrix2.oz + matrix1.px * matrix2.ow,
                              matrix1.ny * matrix2.ox + matrix1.oy * matrix2.oy + matrix1.ay * matrix2.oz + matrix1.py * matrix2.ow,
                              matrix1.nz * matrix2.ox + matrix1.oz * matrix2.oy + matrix1.az * matrix2.oz + matrix1.pz * matrix2.ow,
                              matrix1.nw * matrix2.ox + matrix1.ow * matrix2.oy + matrix1.aw * matrix2.oz + matrix1.pw * matrix2.ow,
                              matrix1.nx * matrix2.ax + matrix1.ox * matrix2.ay + matrix1.ax * matrix2.az + matrix1.px * matrix2.aw,
                              matrix1.ny * matrix2.ax + matrix1.oy * matrix2.ay + matrix1.ay * matrix2.az + matrix1.py * matrix2.aw,
                              matrix1.nz * matrix2.ax + matrix1.oz * matrix2.ay + matrix1.az * matrix2.az + matrix1.pz * matrix2.aw,
                              matrix1.nw * matrix2.ax + matrix1.ow * matrix2.ay + matrix1.aw * matrix2.az + matrix1.pw * matrix2.aw,
                              matrix1.nx * matrix2.px + matrix1.ox * matrix2.py + matrix1.ax * matrix2.pz + matrix1.px * matrix2.pw,
                              matrix1.ny * matrix2.px + matrix1.oy * matrix2.py + matrix1.ay * matrix2.pz + matrix1.py * matrix2.pw,
                              matrix1.nz * matrix2.px + matrix1.oz * matrix2.py + matrix1.az * matrix2.pz + matrix1.pz * matrix2.pw,
                              matrix1.nw * matrix2.px + matrix1.ow * matrix2.py + matrix1.aw * matrix2.pz + matrix1.pw * matrix2.pw)
                       {
                           // A product of orthonormal blocks is orthonormal, so the cached flag is
                           // carried over only when both operands had it set.
                           isOrthogonal = matrix1.isOrthogonal && matrix2.isOrthogonal
                       };
        }

        /// <summary>
        /// Parses the specified source.
        /// </summary>
        /// <remarks>
        /// The source must be specified exactly like <see cref="ToString" />
        /// generates, except that there is no static typing information in the
        /// source.
        /// </remarks>
        /// <param name="source">The source.</param>
        /// <returns>
        /// The <see cref="Matrix" />.
        /// </returns>
        public static Matrix Parse(String source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Exactly 16 semicolon-separated values are required, in the column order that
            // ToString writes: n, o, a, p, each x, y, z, w.
            String[] parts = source.Split(';');
            if (parts.Length != 16)
            {
                throw new FormatException("Source string was not in correct format");
            }

            try
            {
                // The invariant culture makes '.' the decimal point, which matches ToString
                // whatever the machine culture.
                return new Matrix(
                         Double.Parse(parts[0], NumberStyles.Any, CultureInfo.InvariantCulture),
                         Double.Parse(parts[1], NumberStyles.Any, CultureInfo.InvariantCulture),
                         Double.Parse(parts[2], NumberStyles.Any, CultureInfo.InvariantCulture),
                         Double.Parse(parts[3], NumberStyles.Any, CultureInfo.InvariantCulture),
                         Double.Parse(parts[4], NumberStyles.Any, CultureInfo.InvariantCulture),
                         Double.Parse(parts[5], NumberStyles.Any, CultureInfo.InvariantCulture),
                         Double.Parse(parts[6], NumberStyles.Any, CultureInfo.InvariantCulture),
                         Double.Parse(parts[7], NumberStyles.Any, CultureInfo.InvariantCulture),
                         Double.Parse(parts[8], NumberStyles.Any, CultureInfo.InvariantCulture),
                         Double.Parse(parts[9], NumberStyles.Any, CultureInfo.InvariantCulture),
                         Double.Parse(parts[10], NumberStyles.Any, CultureInfo.InvariantCulture),
                         Double.Parse(parts[11], NumberStyles.Any, CultureInfo.InvariantCulture),
                         Double.Parse(parts[12], NumberStyles.Any, CultureInfo.InvariantCulture),
                         Double.Parse(parts[13], NumberStyles.Any, CultureInfo.InvariantCulture),
                         Double.Parse(parts[14], NumberStyles.Any, CultureInfo.InvariantCulture),
                         Double.Parse(parts[15], NumberStyles.Any, CultureInfo.InvariantCulture))
                       {
                           isInitializedIdentity = true
                       };
            }
            catch (Exception ex)
            {
                throw new FormatException("Source string was no in correct format", ex);
            }
        }

        /// <summary>
        /// Tests for equality between two objects.
        /// </summary>
        /// <param name="matrix1">The matrix1.</param>
        /// <param name="matrix2">The matrix2.</param>
        /// <returns><c>true</c> if matrix1 has the same value as matrix2; otherwise <c>false</c>.</returns>
        public static Boolean Equals(Matrix matrix1, Matrix matrix2)
        {
            // Two default structs are equal without reading fields. Otherwise the comparison goes
            // through the getters, so a default struct equals an explicit Identity.
            if (!matrix1.isInitializedIdentity && !matrix2.isInitializedIdentity)
            {
                return true;
            }

            // Exact floating comparison. Use EqualsThreshold for values that went through
            // arithmetic.
            return matrix1.Nx == matrix2.Nx && matrix1.Ny == matrix2.Ny && matrix1.Nz == matrix2.Nz && matrix1.Nw == matrix2.Nw &&
                   matrix1.Ox == matrix2.Ox && matrix1.Oy == matrix2.Oy && matrix1.Oz == matrix2.Oz && matrix1.Ow == matrix2.Ow &&
                   matrix1.Ax == matrix2.Ax && matrix1.Ay == matrix2.Ay && matrix1.Az == matrix2.Az && matrix1.Aw == matrix2.Aw &&
                   matrix1.Px == matrix2.Px && matrix1.Py == matrix2.Py && matrix1.Pz == matrix2.Pz && matrix1.Pw == matrix2.Pw;
        }
        #endregion

        #region Operators

        /// <summary>
        /// Determines whether the specified <see cref="Matrix"/> instances are equal.
        /// </summary>
        /// <param name="matrix1">The matrix1.</param>
        /// <param name="matrix2">The matrix2.</param>
        /// <returns>The result of matrix1 equals matrix2</returns>
        public static Boolean operator ==(Matrix matrix1, Matrix matrix2)
        {
            return Matrix.Equals(matrix1, matrix2);
        }

        /// <summary>
        /// Determines whether the specified <see cref="Matrix"/> instances are not equal.
        /// </summary>
        /// <param name="matrix1">The matrix1.</param>
        /// <param name="matrix2">The matrix2.</param>
        /// <returns>The result of matrix1 not equals matrix2</returns>
        public static Boolean operator !=(Matrix matrix1, Matrix matrix2)
        {
            return !Matrix.Equals(matrix1, matrix2);
        }

        /// <summary>
        /// Multiplies the specified <see cref="Matrix"/> instances.
        /// </summary>
        /// <param name="matrix1">The matrix1.</param>
        /// <param name="matrix2">The matrix2.</param>
        /// <returns>The product of the two matrices.</returns>
        public static Matrix operator *(Matrix matrix1, Matrix matrix2)
        {
            return Multiply(matrix1, matrix2);
        }

        #endregion

        #region Public Static Functions

        /// <summary>
        /// Transforms the coordinate system of <paramref name="vector" />
        /// by <paramref name="matrix" />
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        /// <param name="vector">The vector.</param>
        /// <returns>Transformed coordinate system.</returns>
        public static Vector3 Transform(Matrix matrix, Vector3 vector)
        {
            // The point is treated as w = 1, so translation applies. The w row is ignored and no
            // perspective divide takes place.
            var x = matrix.Nx * vector.X + matrix.Ox * vector.Y + matrix.Ax * vector.Z + matrix.Px;
            var y = matrix.Ny * vector.X + matrix.Oy * vector.Y + matrix.Ay * vector.Z + matrix.Py;
            var z = matrix.Nz * vector.X + matrix.Oz * vector.Y + matrix.Az * vector.Z + matrix.Pz;

            return new Vector3(x, y, z);
        }

        /// <summary>
        /// The interpolation function which calculates a mean inter position between two given matrices.
        /// </summary>
        /// <param name="matrix1">The matrix1.</param>
        /// <param name="matrix2">The matrix2.</param>
        /// <returns>
        /// A rotation and position between <paramref name="matrix1" /> and <paramref name="matrix2" />
        /// </returns>
        public static Matrix GetMeanMatrix(Matrix matrix1, Matrix matrix2)
        {
            Matrix toReturn = new Matrix();
            // The position is the midpoint. Example: p = (0,0,0) and (2,4,0) give (1,2,0).
            toReturn.SetP(0.5 * (matrix1.GetP() + matrix2.GetP()));

            // Summing the A and N columns averages their directions once UniformZ renormalises.
            // Opposite columns sum to zero and then hit the fallback axes in UniformZ.
            toReturn.SetA(matrix1.GetA() + matrix2.GetA());
            toReturn.SetN(matrix1.GetN() + matrix2.GetN());
            toReturn.UniformZ();

            return toReturn;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets angle and axis of <c>p</c> in relation to this instance in axis-angle notation.
        /// </summary>
        /// <returns>The axis-angle0 notation.</returns>
        public Vector3 GetAxisAngle()
        {
            // The rotation angle comes from the scalar part: angle = 2·acos(q0). Example: q0 =
            // 0.7071 gives 90°.
            Vector3 vq = this.GetQuaternion();
            Double q0 = vq.X;
            // Rounding can push q0 slightly past ±1, and Math.Acos would then return NaN.
            if (q0 < -1.0D)
            {
                q0 = -1.0D;
            }
            else if (q0 > 1.0D)
            {
                q0 = 1.0D;
            }

            Vector3 axis = new Vector3();
            axis.W = MathHelper.ToDegrees(2.0D * Math.Acos(q0));
            // A near-zero angle has no defined axis, so X is returned as the axis with angle 0
            // instead of dividing by a vanishing vector length.
            if (axis.W <= Tolerance)
            {
                axis.W = 0.0D;
                axis.X = 1.0D;
                axis.Y = axis.Z = 0;
                return axis;
            }

            // The vector part has length sin(angle/2); dividing by it yields a unit axis in X, Y,
            // Z, with the angle in degrees in W.
            Double fac = 1.0D / Math.Sqrt(vq.Y * vq.Y + vq.Z * vq.Z + vq.W * vq.W);
            axis.X = vq.Y * fac;
            axis.Y = vq.Z * fac;
            axis.Z = vq.W * fac;
            return axis;
        }

        /// <summary>
        /// Sets axis and angle of <c>p</c> in this instance in axis-angle notation.
        /// </summary>
        /// <param name="angle">The angle in axis-angle.</param>
        public void SetAxisAngle(Vector3 angle)
        {
            Vector3 q = new Vector3();

            // An all-zero input is treated as no rotation and maps to the identity quaternion.
            Double squaredLength = angle.LengthSquared;
            if (squaredLength == 0.0D)
            {
                q.X = 1.0D;
                q.Y = q.Z = q.W = 0.0D;
            }
            else
            {
                // The angle in degrees is read from W and the axis from X, Y, Z.
                q.X = Math.Cos(MathHelper.ToRadians(angle.W) / 2);
                // s = sin(angle/2)/|axis|, so the axis need not be unit length. Example: angle
                // 90°, axis (0,0,2) gives q = (0.7071, 0, 0, 0.7071).
                Double s = Math.Sqrt((1 - q.X * q.X) / squaredLength);
                // Cos is even, so the sign of a negative angle would be lost. It is restored here
                // on the vector part.
                if (angle.W < 0)
                {
                    s = -s;
                }

                q.Y = s * angle.X;
                q.Z = s * angle.Y;
                q.W = s * angle.Z;
            }

            this.SetNormalizedQuaternion(q.X, q.Y, q.Z, q.W);
        }

        /// <summary>
        /// Gets the rotation part of this instance as quaternion.
        /// </summary>
        /// <returns>The rotation part of this instance as quaternion.</returns>
        public Vector3 GetQuaternion()
        {
            // The default struct means identity, so the result is the identity quaternion
            // (1,0,0,0).
            if (!this.isInitializedIdentity)
            {
                return new Vector3(1.0D, 0.0D, 0.0D, 0.0D);
            }

            Double q0, q1, q2, q3, s;
            // trace = nx+oy+az+1 equals 4·q0² for a rotation. For the identity, trace = 4, s =
            // 0.25 and q0 = 1. Above Tolerance, the scalar part is large enough to divide by.
            Double trace = this.nx + this.oy + this.az + 1.0D;
            if (trace > Tolerance)
            {
                s = 0.5 / Math.Sqrt(trace);
                q0 = 0.25 / s;
                q1 = (this.oz - this.ay) * s;
                q2 = (this.ax - this.nz) * s;
                q3 = (this.ny - this.ox) * s;
            }
            else if (this.nx > this.oy && this.nx > this.az)
            {
                s = Math.Sqrt(1.0D + this.nx - this.oy - this.az) * 2;
                q0 = (this.oz - this.ay) / s;
                q1 = s / 4.0D;
                q2 = (this.ox + this.ny) / s;
                q3 = (this.nz + this.ax) / s;
            }
            else if (this.oy > this.az)
            {
                s = Math.Sqrt(1.0D - this.nx + this.oy - this.az) * 2;
                q0 = (this.ax - this.nz) / s;
                q1 = (this.ox + this.ny) / s;
                q2 = s / 4.0D;
                q3 = (this.ay + this.oz) / s;
            }
            else
            {
                s = Math.Sqrt(1.0D - this.nx - this.oy + this.az) * 2;
                q0 = (this.ny - this.ox) / s;
                q1 = (this.nz + this.ax) / s;
                q2 = (this.ay + this.oz) / s;
                q3 = s / 4.0D;
            }

            // The result is renormalised so that a block which is slightly non-orthonormal still
            // yields a unit quaternion. Order is (scalar, x, y, z) in X, Y, Z, W.
            s = Math.Sqrt(q0 * q0 + q1 * q1 + q2 * q2 + q3 * q3);
            return new Vector3(q0 / s, q1 / s, q2 / s, q3 / s);
        }

        /// <summary>
        /// Sets the rotation part of this Matrix3D using a quaternion.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetQuaternion(Vector3 value)
        {
            // Dividing by the 4-norm accepts non-unit quaternions. A zero quaternion produces NaN
            // entries.
            Double scale = Math.Sqrt(value.X * value.X + value.Y * value.Y + value.Z * value.Z + value.W * value.W);
            // q and -q describe the same rotation; the sign is flipped so the scalar part is
            // non-negative.
            if (value.X < 0.0D)
            {
                scale = -scale;
            }

            this.SetNormalizedQuaternion(value.X / scale, value.Y / scale, value.Z / scale, value.W / scale);
        }

        /// <summary>
        /// Gets the Euler angles of this instance.
        /// </summary>
        /// <returns>Euler angles (A,B,C) for the given matrix [ratio 1:2:3].</returns>
        public Vector3 GetEuler()
        {
            Vector3 euler = new Vector3();

            if (!this.isInitializedIdentity)
            {
                return euler;
            }

            Double a1, b1, c1, a2, b2, c2;

            // If ax and ay are both near zero, A is parallel to ±z. Only the sum of the two outer
            // angles is defined, so C is pinned to 0.
            if (Math.Abs(this.ax) >= Tolerance || Math.Abs(this.ay) >= Tolerance)
            {
                // Gimbal
                c1 = Math.Atan2(this.ay, this.ax);
                Double sc = Math.Sin(c1);
                Double cc = Math.Cos(c1);
                b1 = Math.Atan2(cc * this.ax + sc * this.ay, this.az);
                a1 = Math.Atan2(cc * this.ny - sc * this.nx, cc * this.oy - sc * this.ox);

                // Constant third angle -> important for special angle conventions
                c2 = Math.Atan2(-this.ay, -this.ax);
                sc = Math.Sin(c2);
                cc = Math.Cos(c2);
                b2 = Math.Atan2(cc * this.ax + sc * this.ay, this.az);
                a2 = Math.Atan2(cc * this.ny - sc * this.nx, cc * this.oy - sc * this.ox);
            }
            else
            {
                // Singularity at poles
                c1 = 0.0D;
                b1 = Math.Atan2(this.ax, this.az);
                a1 = Math.Atan2(this.ny, this.oy);
                c2 = c1;
                b2 = b1;
                a2 = a1;
            }

            // The solution with the smaller sum of squared angles is chosen, which keeps results
            // near zero stable.
            if (a1 * a1 + b1 * b1 + c1 * c1 <= a2 * a2 + b2 * b2 + c2 * c2)
            {
                euler.X = MathHelper.ToDegrees(a1);
                euler.Y = MathHelper.ToDegrees(b1);
                euler.Z = MathHelper.ToDegrees(c1);
            }
            else
            {
                euler.X = MathHelper.ToDegrees(a2);
                euler.Y = MathHelper.ToDegrees(b2);
                euler.Z = MathHelper.ToDegrees(c2);
            }

            return euler;
        }

        /// <summary>
        /// Sets the Euler angles of this instance.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetEuler(Vector3 value)
        {
            // A default struct gets pw = 1 here, so the result stays an affine transform with a
            // zero position.
            if (!this.isInitializedIdentity)
            {
                this.pw = 1.0D;
                this.isInitializedIdentity = true;
            }

            Double sa = Math.Sin(MathHelper.ToRadians(value.X));
            Double ca = Math.Cos(MathHelper.ToRadians(value.X));
            Double sb = Math.Sin(MathHelper.ToRadians(value.Y));
            Double cb = Math.Cos(MathHelper.ToRadians(value.Y));
            Double sc = Math.Sin(MathHelper.ToRadians(value.Z));
            Double cc = Math.Cos(MathHelper.ToRadians(value.Z));

            // The rotation order matches what GetEuler decomposes: the angles in X and Z turn
            // about z, and the angle in Y turns about y. The values are in degrees.
            this.nx = ca * cb * cc - sa * sc;
            this.ny = ca * cb * sc + sa * cc;
            this.nz = -(ca * sb);
            this.ox = -(sa * cb * cc) - ca * sc;
            this.oy = -(sa * cb * sc) + ca * cc;
            this.oz = sa * sb;
            this.ax = sb * cc;
            this.ay = sb * sc;
            this.az = cb;
            this.isOrthogonal = true;
        }

        /// <summary>
        /// Get Euler angles of this orientation. Rotation around x axis first (A), then around y axis (-B) and finally around z axis (C).
        /// Values are between -180 and 180 degrees. This is called WPR in ROBOTRAN. Use alternate WPR or orientation in yawPitchRoll for axis-angle solution.
        /// </summary>
        /// <returns>The first solution of Euler angles for this orientation.</returns>
        public Vector3 GetWpr()
        {
            return this.GetWpr(1);
        }

        /// <summary>
        /// Get Euler angles of this orientation. Rotation around x axis first (A), then around y axis (-B) and finally around z axis (C).
        /// Values are between -180 and 180 degrees. This is called WPR in ROBOTRAN. Use alternate WPR or orientation in yawPitchRoll for axis-angle solution.
        /// </summary>
        /// <param name="solution">number indicating which solution should be returned: 1 or 2.</param>
        /// <returns>One of two solutions of Euler angles for this orientation.</returns>
        public Vector3 GetWpr(Int32 solution)
        {
            Vector3 angle = new Vector3();

            if (!this.isInitializedIdentity)
            {
                return angle;
            }

            Double a1, b1, c1, a2, b2, c2;
            // When nx and ny are both near zero, B is ±90° and A and C are coupled. Only their sum
            // is defined, so C is pinned to 0 below.
            if (Math.Abs(this.nx) >= 0.0001 || Math.Abs(this.ny) >= 0.0001)
            {
                // not singular
                c1 = Math.Atan2(this.ny, this.nx);
                Double sc = Math.Sin(c1);
                Double cc = Math.Cos(c1);
                b1 = Math.Atan2(-this.nz, cc * this.nx + sc * this.ny);
                a1 = Math.Atan2(sc * this.ax - cc * this.ay, cc * this.oy - sc * this.ox);

                // calculate second solution
                c2 = Math.Atan2(-this.ny, -this.nx);
                sc = Math.Sin(c2);
                cc = Math.Cos(c2);
                b2 = Math.Atan2(-this.nz, cc * this.nx + sc * this.ny);
                a2 = Math.Atan2(sc * this.ax - cc * this.ay, cc * this.oy - sc * this.ox);
            }
            else
            {
                // singular - same solution
                c1 = 0.0D;
                b1 = Math.Atan2(-this.nz, 0.0D);
                a1 = Math.Atan2(-this.ay, this.oy);
                c2 = c1;
                b2 = b1;
                a2 = a1;
            }

            // Only 1 and 2 select a fixed solution. Any other value returns the solution whose
            // angles have the smaller sum of squares, which is the one closer to zero.
            if (solution == 1)
            {
                angle.X = MathHelper.ToDegrees(a1);
                angle.Y = MathHelper.ToDegrees(b1);
                angle.Z = MathHelper.ToDegrees(c1);
            }
            else if (solution == 2)
            {
                angle.X = MathHelper.ToDegrees(a2);
                angle.Y = MathHelper.ToDegrees(b2);
                angle.Z = MathHelper.ToDegrees(c2);
            }
            else
            {
                if (a1 * a1 + b1 * b1 + c1 * c1 <= a2 * a2 + b2 * b2 + c2 * c2)
                {
                    angle.X = MathHelper.ToDegrees(a1);
                    angle.Y = MathHelper.ToDegrees(b1);
                    angle.Z = MathHelper.ToDegrees(c1);
                }
                else
                {
                    angle.X = MathHelper.ToDegrees(a2);
                    angle.Y = MathHelper.ToDegrees(b2);
                    angle.Z = MathHelper.ToDegrees(c2);
                }
            }

            return angle;
        }

        /// <summary>
        /// Sets the Euler angles of this instance.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetWpr(Vector3 value)
        {
            // Only pw is set. The 3x3 block is fully overwritten below, and a default struct has
            // px, py, pz at zero already.
            if (!this.isInitializedIdentity)
            {
                this.pw = 1.0D;
                this.isInitializedIdentity = true;
            }

            Double a = MathHelper.ToRadians(value.X);
            Double b = MathHelper.ToRadians(value.Y);
            Double c = MathHelper.ToRadians(value.Z);
            Double sa = Math.Sin(a);
            Double ca = Math.Cos(a);
            Double sb = Math.Sin(b);
            Double cb = Math.Cos(b);
            Double sc = Math.Sin(c);
            Double cc = Math.Cos(c);

            // The block is Rz(C)·Ry(B)·Rx(A), with A from X, B from Y and C from Z in degrees.
            // Example: (0, 0, 90) gives n = (0,1,0) and o = (-1,0,0).
            this.nx = cb * cc;
            this.ny = cb * sc;
            this.nz = -sb;
            this.ox = -ca * sc + sa * sb * cc;
            this.oy = ca * cc + sa * sb * sc;
            this.oz = sa * cb;
            this.ax = sa * sc + ca * sb * cc;
            this.ay = -sa * cc + ca * sb * sc;
            this.az = ca * cb;
            // The block built from sines and cosines is orthonormal by construction, so the flag
            // is set without running the test.
            this.isOrthogonal = true;
        }

        /// <summary>
        /// Builds the rotation to be interpreted as view matrix.
        /// </summary>
        /// <param name="ijk">The three main vectors i, j, and k.</param>
        public void SetIjk(Vector3 ijk)
        {
            ijk.Normalize();
            Vector3 n, o;
            // The helper axis must not be parallel to A. World x is used unless it is the dominant
            // component, in which case world y is used.
            if (Math.Abs(ijk.X) < Math.Abs(ijk.Y) || Math.Abs(ijk.X) < Math.Abs(ijk.Z))
            {
                Vector3 tx = new Vector3(1.0D, 0.0D, 0.0D);
                o = Vector3.Cross(ijk, tx);
                o.Normalize();
                n = Vector3.Cross(o, ijk);
                n.Normalize();
            }
            else
            {
                n = Vector3.Cross(new Vector3(0.0D, 1.0D, 0.0D), ijk);
                n.Normalize();
                o = Vector3.Cross(ijk, n);
                o.Normalize();
            }

            // N and O are derived from A, so A ends up as the normalised input and the three
            // columns form an orthonormal set.
            this.SetN(n);
            this.SetO(o);
            this.SetA(ijk);
        }

        /// <summary>
        /// Builds the rotation to be interpreted as view matrix.
        /// </summary>
        /// <param name="i">Main vector i. Cannot be identical with main vector k.</param>
        /// <param name="j">Main vector j. Cannot be identical with main vector k.</param>
        /// <param name="k">Main vector k. Cannot be identical with main vector j.</param>
        public void SetIjk(Double i, Double j, Double k)
        {
            this.SetIjk(new Vector3(i, j, k));
        }

        /// <summary>
        /// Inverts the current instance.
        /// </summary>
        public void Invert()
        {
            if (!this.isInitializedIdentity)
            {
                return;
            }

            // The cached flag is checked first to skip the dot-product test. Any setter clears the
            // flag, so a stale true cannot survive an edit.
            if (this.isOrthogonal || this.IsOrthogonal)
            {
                this.InvertOrthogonal();
                return;
            }

            this.InvertNonOrthogonal();
        }

        /// <summary>
        /// Returns an inverted matrix for this instance.
        /// </summary>
        /// <returns>The inverted matrix of this instance.</returns>
        public Matrix Inverse()
        {
            if (!this.isInitializedIdentity)
            {
                return Identity;
            }

            // The struct is copied, so inverting the copy leaves this instance unchanged.
            Matrix matrix = this;
            matrix.Invert();
            return matrix;
        }

        /// <summary>
        /// Returns column N.
        /// </summary>
        /// <returns>Column N.</returns>
        public Vector3 GetN()
        {
            if (!this.isInitializedIdentity)
            {
                return new Vector3(1.0D, 0.0D, 0.0D, 0.0D);
            }

            return new Vector3(this.nx, this.ny, this.nz, this.nw);
        }

        /// <summary>
        /// Sets column N.
        /// </summary>
        /// <param name="n">The new value for N.</param>
        public void SetN(Vector3 n)
        {
            // Only the other diagonal entries are set to 1, because the column being written is
            // overwritten next. Each set column gets w = 0 and clears the orthogonal flag.
            if (!this.isInitializedIdentity)
            {
                this.oy = this.az = this.pw = 1.0D;
                this.isInitializedIdentity = true;
            }

            this.nx = n.X;
            this.ny = n.Y;
            this.nz = n.Z;
            this.nw = 0.0D;
            this.isOrthogonal = false;
        }

        /// <summary>
        /// Returns column O.
        /// </summary>
        /// <returns>Column O.</returns>
        public Vector3 GetO()
        {
            if (!this.isInitializedIdentity)
            {
                return new Vector3(0.0D, 1.0D, 0.0D, 0.0D);
            }

            return new Vector3(this.ox, this.oy, this.oz, this.ow);
        }

        /// <summary>
        /// Sets column O.
        /// </summary>
        /// <param name="o">The new value for O.</param>
        public void SetO(Vector3 o)
        {
            if (!this.isInitializedIdentity)
            {
                this.nx = this.az = this.pw = 1.0D;
                this.isInitializedIdentity = true;
            }

            this.ox = o.X;
            this.oy = o.Y;
            this.oz = o.Z;
            this.ow = 0.0D;
            this.isOrthogonal = false;
        }

        /// <summary>
        /// Returns column A.
        /// </summary>
        /// <returns>Column A.</returns>
        public Vector3 GetA()
        {
            if (!this.isInitializedIdentity)
            {
                return new Vector3(0.0D, 0.0D, 1.0D, 0.0D);
            }

            return new Vector3(this.ax, this.ay, this.az, this.aw);
        }

        /// <summary>
        /// Sets column A.
        /// </summary>
        /// <param name="a">The new value for A.</param>
        public void SetA(Vector3 a)
        {
            if (!this.isInitializedIdentity)
            {
                this.nx = this.oy = this.pw = 1.0D;
                this.isInitializedIdentity = true;
            }

            this.ax = a.X;
            this.ay = a.Y;
            this.az = a.Z;
            this.aw = 0.0D;
            this.isOrthogonal = false;
        }

        /// <summary>
        /// Returns column P.
        /// </summary>
        /// <returns>Column P.</returns>
        public Vector3 GetP()
        {
            if (!this.isInitializedIdentity)
            {
                return new Vector3(0.0D, 0.0D, 0.0D, 1.0D);
            }

            return new Vector3(this.px, this.py, this.pz, this.pw);
        }

        /// <summary>
        /// Sets column P.
        /// </summary>
        /// <param name="p">The new value for P.</param>
        public void SetP(Vector3 p)
        {
            // Writing P forces pw = 1, so the result stays affine.
            if (!this.isInitializedIdentity)
            {
                this.nx = this.oy = this.az = 1.0D;
                this.isInitializedIdentity = true;
            }

            this.px = p.X;
            this.py = p.Y;
            this.pz = p.Z;
            this.pw = 1.0D;
            this.isOrthogonal = false;
        }

        /// <summary>
        /// Sets this to identity.
        /// </summary>
        public void SetIdentity()
        {
            // Replaces every field, including both flags, with the shared Identity value.
            this = Matrix.Identity;
            this.isInitializedIdentity = true;
        }

        /// <summary>
        /// Rotates absolute around the x axis.
        /// </summary>
        /// <param name="angle">The angle.</param>
        public void RotateAbsX(Double angle)
        {
            if (!this.isInitializedIdentity)
            {
                this.nx = this.oy = this.az = this.pw = 1.0D;
                this.isInitializedIdentity = true;
            }

            Double w = MathHelper.ToRadians(angle);
            Double s = Math.Sin(w);
            Double c = Math.Cos(w);
            // Premultiplication by a world x-rotation. Each column, including P, turns about world
            // x, so the position moves too. Each y value is held in temp because z is computed
            // from the old y.
            Double temp = this.ny * c - this.nz * s;
            this.nz = this.ny * s + this.nz * c;
            this.ny = temp;
            temp = this.oy * c - this.oz * s;
            this.oz = this.oy * s + this.oz * c;
            this.oy = temp;
            temp = this.ay * c - this.az * s;
            this.az = this.ay * s + this.az * c;
            this.ay = temp;
            temp = this.py * c - this.pz * s;
            this.pz = this.py * s + this.pz * c;
            this.py = temp;
        }

        /// <summary>
        /// Rotates absolute around the y axis.
        /// </summary>
        /// <param name="angle">The angle.</param>
        public void RotateAbsY(Double angle)
        {
            if (!this.isInitializedIdentity)
            {
                this.nx = this.oy = this.az = this.pw = 1.0D;
                this.isInitializedIdentity = true;
            }

            Double w = MathHelper.ToRadians(angle);
            Double s = Math.Sin(w);
            Double c = Math.Cos(w);
            Double temp = this.nx * c + this.nz * s;
            this.nz = -this.nx * s + this.nz * c;
            this.nx = temp;
            temp = this.ox * c + this.oz * s;
            this.oz = -this.ox * s + this.oz * c;
            this.ox = temp;
            temp = this.ax * c + this.az * s;
            this.az = -this.ax * s + this.az * c;
            this.ax = temp;
            temp = this.px * c + this.pz * s;
            this.pz = -this.px * s + this.pz * c;
            this.px = temp;
        }

        /// <summary>
        /// Rotates absolute around the z axis.
        /// </summary>
        /// <param name="angle">The angle.</param>
        public void RotateAbsZ(Double angle)
        {
            if (!this.isInitializedIdentity)
            {
                this.nx = this.oy = this.az = this.pw = 1.0D;
                this.isInitializedIdentity = true;
            }

            Double w = MathHelper.ToRadians(angle);
            Double s = Math.Sin(w);
            Double c = Math.Cos(w);
            Double temp = this.nx * c - this.ny * s;
            this.ny = this.nx * s + this.ny * c;
            this.nx = temp;
            temp = this.ox * c - this.oy * s;
            this.oy = this.ox * s + this.oy * c;
            this.ox = temp;
            temp = this.ax * c - this.ay * s;
            this.ay = this.ax * s + this.ay * c;
            this.ax = temp;
            temp = this.px * c - this.py * s;
            this.py = this.px * s + this.py * c;
            this.px = temp;
        }

        /// <summary>
        /// Rotates around the x axis in own coordinate system.
        /// </summary>
        /// <param name="angle">The angle.</param>
        public void RotateAroundX(Double angle)
        {
            if (!this.isInitializedIdentity)
            {
                this.nx = this.oy = this.az = this.pw = 1.0D;
                this.isInitializedIdentity = true;
            }

            Double w = MathHelper.ToRadians(angle);
            Double s = Math.Sin(w);
            Double c = Math.Cos(w);
            // Postmultiplication rotates the o and a columns within the frame's own axes. The
            // position stays unchanged.
            Double temp = c * this.ox + s * this.ax;
            this.ax = -s * this.ox + c * this.ax;
            this.ox = temp;
            temp = c * this.oy + s * this.ay;
            this.ay = -s * this.oy + c * this.ay;
            this.oy = temp;
            temp = c * this.oz + s * this.az;
            this.az = -s * this.oz + c * this.az;
            this.oz = temp;
        }

        /// <summary>
        /// Rotates around the y axis in own coordinate system.
        /// </summary>
        /// <param name="angle">The angle.</param>
        public void RotateAroundY(Double angle)
        {
            if (!this.isInitializedIdentity)
            {
                this.nx = this.oy = this.az = this.pw = 1.0D;
                this.isInitializedIdentity = true;
            }

            Double w = MathHelper.ToRadians(angle);
            Double s = Math.Sin(w);
            Double c = Math.Cos(w);
            Double temp = c * this.nx - s * this.ax;
            this.ax = s * this.nx + c * this.ax;
            this.nx = temp;
            temp = c * this.ny - s * this.ay;
            this.ay = s * this.ny + c * this.ay;
            this.ny = temp;
            temp = c * this.nz - s * this.az;
            this.az = s * this.nz + c * this.az;
            this.nz = temp;
        }

        /// <summary>
        /// Rotates around the z axis in own coordinate system.
        /// </summary>
        /// <param name="angle">The angle.</param>
        public void RotateAroundZ(Double angle)
        {
            if (!this.isInitializedIdentity)
            {
                this.nx = this.oy = this.az = this.pw = 1.0D;
                this.isInitializedIdentity = true;
            }

            Double w = MathHelper.ToRadians(angle);
            Double s = Math.Sin(w);
            Double c = Math.Cos(w);
            Double temp = c * this.nx + s * this.ox;
            this.ox = -s * this.nx + c * this.ox;
            this.nx = temp;
            temp = c * this.ny + s * this.oy;
            this.oy = -s * this.ny + c * this.oy;
            this.ny = temp;
            temp = c * this.nz + s * this.oz;
            this.oz = -s * this.nz + c * this.oz;
            this.nz = temp;
        }

        /// <summary>
        /// Scales the given matrix absolute by using the specified vector.
        /// </summary>
        /// <param name="vector">The vector.</param>
        public void ScaleAbs(Vector3 vector)
        {
            if (!this.isInitializedIdentity)
            {
                this.nx = this.oy = this.az = this.pw = 1.0D;
                this.isInitializedIdentity = true;
            }

            // Scales world axes: row x by X, row y by Y, row z by Z, position included.
            this.nx *= vector.X;
            this.ny *= vector.Y;
            this.nz *= vector.Z;
            this.ox *= vector.X;
            this.oy *= vector.Y;
            this.oz *= vector.Z;
            this.ax *= vector.X;
            this.ay *= vector.Y;
            this.az *= vector.Z;
            this.px *= vector.X;
            this.py *= vector.Y;
            this.pz *= vector.Z;
            this.isOrthogonal = false;
        }

        /// <summary>
        /// Scales along main axis. Usually x -> n, y -> o, and z -> a.
        /// </summary>
        /// <param name="vector">The vector.</param>
        public void ScaleRelative(Vector3 vector)
        {
            if (!this.isInitializedIdentity)
            {
                this.nx = this.oy = this.az = this.pw = 1.0D;
                this.isInitializedIdentity = true;
            }

            // Scales each column by its own factor, which stretches the frame along its own axes.
            // The position is not scaled.
            this.nx *= vector.X;
            this.ny *= vector.X;
            this.nz *= vector.X;
            this.ox *= vector.Y;
            this.oy *= vector.Y;
            this.oz *= vector.Y;
            this.ax *= vector.Z;
            this.ay *= vector.Z;
            this.az *= vector.Z;
            this.isOrthogonal = false;
        }

        /// <summary>
        /// Gets the scale.
        /// </summary>
        /// <returns>The scaling.</returns>
        public Vector3 GetScale()
        {
            // These are the lengths of the column vectors. They include the w entries as returned
            // by GetN, GetO and GetA.
            return new Vector3(this.GetN().Length, this.GetO().Length, this.GetA().Length);
        }

        /// <summary>
        /// Translates absolute.
        /// </summary>
        /// <param name="vector">The vector.</param>
        public void TranslateAbs(Vector3 vector)
        {
            if (!this.isInitializedIdentity)
            {
                this.nx = this.oy = this.az = this.pw = 1.0D;
                this.isInitializedIdentity = true;
            }

            this.px += vector.X;
            this.py += vector.Y;
            this.pz += vector.Z;
        }

        /// <summary>
        /// Translates relative with <paramref name="vector"/> in the own coordinate system.
        /// </summary>
        /// <param name="vector">The vector.</param>
        public void TranslateRelative(Vector3 vector)
        {
            if (!this.isInitializedIdentity)
            {
                this.nx = this.oy = this.az = this.pw = 1.0D;
                this.isInitializedIdentity = true;
            }

            // The offset is expressed in the frame's own axes through columns n, o and a. Example:
            // n = (0,1,0) with offset (1,0,0) moves p by (0,1,0).
            this.px += vector.X * this.nx + vector.Y * this.ox + vector.Z * this.ax;
            this.py += vector.X * this.ny + vector.Y * this.oy + vector.Z * this.ay;
            this.pz += vector.X * this.nz + vector.Y * this.oz + vector.Z * this.az;
        }

        /// <summary>
        /// Translates relative in the given dimensions.
        /// </summary>
        /// <param name="offsetX">The x offset.</param>
        /// <param name="offsetY">The y offset.</param>
        /// <param name="offsetZ">The z offset.</param>
        public void TranslateRelative(Double offsetX, Double offsetY, Double offsetZ)
        {
            this.TranslateRelative(new Vector3(offsetX, offsetY, offsetZ));
        }

        /// <summary>
        /// Tries to make this matrix an orthonormal matrix. If impossible, identity will be generated instead of this.
        /// From Applied Geometry page 98f.
        /// </summary>
        public void Uniform()
        {
            if (!this.isInitializedIdentity)
            {
                this.nx = this.oy = this.az = this.pw = 1.0D;
                this.isInitializedIdentity = true;
            }

            // Gram-Schmidt by cross products. A is rebuilt from N×O, then O from A×N, then N from
            // O×A, giving a right-handed orthonormal set.
            Vector3 v = Vector3.Cross(this.GetN(), this.GetO());
            v.Normalize();

            // A length below 0.9 after normalising is taken to mean N and O were parallel or zero.
            // The rebuild then starts from A×N instead.
            if (v.Length < 0.9D)
            {
                v = Vector3.Cross(this.GetA(), this.GetN());
                v.Normalize();
                // If that also fails, the rotation part becomes the identity; position is kept.
                if (v.Length < 0.9D)
                {
                    this.SetN(new Vector3(1.0D, 0.0D, 0.0D));
                    this.SetO(new Vector3(0.0D, 1.0D, 0.0D));
                    this.SetA(new Vector3(0.0D, 0.0D, 1.0D));
                }
                else
                {
                    this.SetO(v);
                    v = Vector3.Cross(this.GetO(), this.GetA());
                    v.Normalize();
                    this.SetN(v);
                    v = Vector3.Cross(this.GetN(), this.GetO());
                    v.Normalize();
                    this.SetA(v);
                }
            }
            else
            {
                this.SetA(v);
                v = Vector3.Cross(this.GetA(), this.GetN());
                v.Normalize();
                this.SetO(v);
                v = Vector3.Cross(this.GetO(), this.GetA());
                v.Normalize();
                this.SetN(v);
            }

            // The w row is reset because the SetN, SetO and SetA calls clear isOrthogonal, and the
            // flag is restored at the end.
            this.nw = this.ow = this.aw = 0.0D;
            this.pw = 1.0D;
            this.isOrthogonal = true;
        }

        /// <summary>
        /// Returns a <see cref="T:System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="T:System.String" /> that represents this instance.</returns>
        public override String ToString()
        {
            return String.Format(
                CultureInfo.InvariantCulture,
                "{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11};{12};{13};{14};{15}",
                this.Nx, this.Ny, this.Nz, this.Nw,
                this.Ox, this.Oy, this.Oz, this.Ow,
                this.Ax, this.Ay, this.Az, this.Aw,
                this.Px, this.Py, this.Pz, this.Pw);
        }

        /// <summary>
        /// Determines whether this matrix equals <paramref name="matrix2" />
        /// with respect to a given tolerance.
        /// </summary>
        /// <param name="matrix2">The matrix2.</param>
        /// <param name="threshold">The error threshold.</param>
        /// <returns>
        /// <c>true</c> if this matrix equals <paramref name="matrix2" /> with
        /// respect to the given tolerance.
        /// </returns>
        /// <seealso cref="Equals(Object)" />
        /// <seealso cref="Equals(Matrix, Matrix)" />
        /// <seealso cref="EqualsThreshold(Matrix)" />
        public Boolean EqualsThreshold(Matrix matrix2, Double threshold)
        {
            if (!this.isInitializedIdentity && !matrix2.isInitializedIdentity)
            {
                return true;
            }

            // Sum of the absolute differences of all 16 entries, so the threshold bounds the total
            // error, not the error per entry.
            Double dif =
                Math.Abs(this.Nx - matrix2.Nx) + Math.Abs(this.Ny - matrix2.Ny) + Math.Abs(this.Nz - matrix2.Nz) + Math.Abs(this.Nw - matrix2.Nw) +
                Math.Abs(this.Ox - matrix2.Ox) + Math.Abs(this.Oy - matrix2.Oy) + Math.Abs(this.Oz - matrix2.Oz) + Math.Abs(this.Ow - matrix2.Ow) +
                Math.Abs(this.Ax - matrix2.Ax) + Math.Abs(this.Ay - matrix2.Ay) + Math.Abs(this.Az - matrix2.Az) + Math.Abs(this.Aw - matrix2.Aw) +
                Math.Abs(this.Px - matrix2.Px) + Math.Abs(this.Py - matrix2.Py) + Math.Abs(this.Pz - matrix2.Pz) + Math.Abs(this.Pw - matrix2.Pw);

            return dif < threshold;
        }

        /// <summary>
        /// Determines whether <paramref name="matrix2" /> is equal to this instance
        /// with respect to a given tolerance.
        /// </summary>
        /// <param name="matrix2">The matrix2.</param>
        /// <returns>
        /// <c>true</c> if this instance equals <paramref name="matrix2" /> with
        /// respect to the default tolerance, <c>false</c> otherwise.
        /// </returns>
        /// <seealso cref="Equals(Object)" />
        /// <seealso cref="Equals(Matrix, Matrix)" />
        /// <seealso cref="EqualsThreshold(Matrix, Double)" />
        public Boolean EqualsThreshold(Matrix matrix2)
        {
            // The default total tolerance is 0.001.
            return this.EqualsThreshold(matrix2, 0.001);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">Object to make the comparison with.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="T:System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override Boolean Equals(Object obj)
        {
            if (!(obj is Matrix))
            {
                return false;
            }

            Matrix v = (Matrix)obj;
            return Matrix.Equals(this, v);
        }

        /// <summary>
        /// Rotates at a given position.
        /// </summary>
        /// <param name="quaternion">The rotation.</param>
        /// <param name="position">The translation: the point which shouldn't change position.</param>
        public void RotateAt(Vector3 quaternion, Vector3 position)
        {
            Matrix quaternionMatrix = new Matrix();
            quaternionMatrix.SetQuaternion(quaternion);
            // Shift so the pivot sits at the origin, rotate with the quaternion in world axes,
            // then shift back. The pivot point keeps its place. Example: a pivot at (1,0,0) and
            // 180° about z move p = (2,0,0) to (0,0,0).
            this.TranslateAbs(position * -1.0D);
            // The rotation is premultiplied, so it acts in world axes and also turns the position.
            this = quaternionMatrix * this;
            this.TranslateAbs(position);
        }

        /// <summary>
        /// Does some orthogonalization. Assumes that z-axis is drawn -> Z-axis will be affected slightly.
        /// </summary>
        public void UniformZ()
        {
            // A keeps its direction and only gets normalised. A zero A falls back to +z.
            Vector3 va = this.GetA();
            va.Normalize();
            if (va.Length < Double.Epsilon)
            {
                va = new Vector3(0.0D, 0.0D, 1.0D);
            }

            Vector3 vx;
            // Produces a vector perpendicular to A and N. If N is parallel to A, x is tried first,
            // then y, so the frame is always completed.
            Vector3 vn = va % this.GetN();

            if (vn.Length < Double.Epsilon)
            {
                vx = new Vector3(1.0D, 0.0D, 0.0D);
                vn = va % vx;

                if (vn.Length < Double.Epsilon)
                {
                    vx = new Vector3(0.0D, 1.0D, 0.0D);
                    vn = va % vx;
                }
            }

            vn.Normalize();
            // N is rebuilt last from the two perpendicular vectors, so it is the column that gets
            // adjusted most.
            vx = vn % va;
            vx.Normalize();
            this.SetN(vx);
            this.SetO(vn);
            this.SetA(va);
        }

        /// <summary>
        /// Converts a <see cref="Matrix" />-Instance to a KRL struct
        /// </summary>
        /// <returns>A <see cref="IFrame" />-Instance</returns>
        public IFrame ToKrlFrame()
        {
            // This mirrors FromKrlFrame. Wpr X goes to C and Wpr Z goes to A. Solution 1 of GetWpr
            // is always used.
            Vector3 rotation = this.GetWpr();
            Vector3 translation = this.GetP();

            return new Frame
            {
                X = translation.X,
                Y = translation.Y,
                Z = translation.Z,
                A = rotation.Z,
                B = rotation.Y,
                C = rotation.X
            };
        }

        #endregion //Methods

        #region Private Methods

        /// <summary>
        /// Sets the rotation part of this Matrix3D using provided quaternion values.
        /// </summary>
        /// <param name="q1">The q1 value.</param>
        /// <param name="q2">The q2 value.</param>
        /// <param name="q3">The q3 value.</param>
        /// <param name="q4">The q4 value.</param>
        private void SetNormalizedQuaternion(Double q1, Double q2, Double q3, Double q4)
        {
            // A default struct is first made an explicit identity so that pw = 1 survives.
            // Otherwise pw would stay 0.
            if (!this.isInitializedIdentity)
            {
                this.nx = this.oy = this.az = this.pw = 1.0D;
                this.isInitializedIdentity = true;
            }

            // Standard unit quaternion to rotation matrix, with q1 as the scalar part. Only the
            // 3x3 block is written; position and the w row are left as they were.
            Double qxx = q2 * q2;
            Double qxy = q2 * q3;
            Double qxz = q2 * q4;
            Double qx0 = q2 * q1;
            Double qyy = q3 * q3;
            Double qyz = q3 * q4;
            Double qy0 = q3 * q1;
            Double qzz = q4 * q4;
            Double qz0 = q4 * q1;

            this.nx = 1.0D - 2.0D * (qyy + qzz);
            this.ny = 2.0D * (qxy + qz0);
            this.nz = 2.0D * (qxz - qy0);
            this.ox = 2.0D * (qxy - qz0);
            this.oy = 1.0D - 2.0D * (qxx + qzz);
            this.oz = 2.0D * (qyz + qx0);
            this.ax = 2.0D * (qxz + qy0);
            this.ay = 2.0D * (qyz - qx0);
            this.az = 1.0D - 2.0D * (qxx + qyy);
            this.isOrthogonal = true;
        }

        /// <summary>
        /// Inverts this operator under the assumption that the matrix to invert is orthogonal.
        /// </summary>
        private void InvertOrthogonal()
        {
            // The result starts as an explicit identity so that pw = 1 and the flag is set. The
            // struct default would read as identity through the getters but has zero diagonal
            // fields.
            Matrix temp = new Matrix();
            temp.nx = temp.oy = temp.az = temp.pw = 1.0D;
            temp.isInitializedIdentity = true;
            // For an orthonormal block the inverse is the transpose, so n/o/a rows become columns.
            temp.nx = this.nx;
            temp.ny = this.ox;
            temp.nz = this.ax;
            temp.ox = this.ny;
            temp.oy = this.oy;
            temp.oz = this.ay;
            temp.ax = this.nz;
            temp.ay = this.oz;
            temp.az = this.az;
            temp.px = -this.px * temp.nx - this.py * temp.ox - this.pz * temp.ax;
            temp.py = -this.px * temp.ny - this.py * temp.oy - this.pz * temp.ay;
            temp.pz = -this.px * temp.nz - this.py * temp.oz - this.pz * temp.az;
            this = temp;
        }

        /// <summary>
        /// Inverts this operator under the assumption that the matrix to invert is not orthogonal.
        /// </summary>
        private void InvertNonOrthogonal()
        {
            // Determinant of the 3x3 rotation/scale block only; the w entries are ignored, so this
            // inverse assumes a bottom row of 0,0,0,1. A determinant of exactly zero returns early
            // and leaves the matrix unchanged, with no exception.
            Double r = this.nx * this.oy * this.az - this.nz * this.oy * this.ax + this.ny * this.oz * this.ax - this.ny * this.ox * this.az + this.nz * this.ox * this.ay - this.nx * this.oz * this.ay;
            if (r == 0.0D)
            {
                return;
            }

            r = 1.0D / r;
            Matrix temp = new Matrix();
            temp.nx = temp.oy = temp.az = temp.pw = 1.0D;
            temp.isInitializedIdentity = true;
            // Adjugate divided by the determinant. Each entry is a cofactor of the 3x3 block,
            // transposed into place.
            temp.nx = (this.oy * this.az - this.oz * this.ay) * r;
            temp.ox = (this.oz * this.ax - this.ox * this.az) * r;
            temp.ax = (this.ox * this.ay - this.oy * this.ax) * r;
            temp.ny = (this.nz * this.ay - this.ny * this.az) * r;
            temp.oy = (this.nx * this.az - this.nz * this.ax) * r;
            temp.ay = (this.ny * this.ax - this.nx * this.ay) * r;
            temp.nz = (this.ny * this.oz - this.nz * this.oy) * r;
            temp.oz = (this.nz * this.ox - this.nx * this.oz) * r;
            temp.az = (this.nx * this.oy - this.ny * this.ox) * r;
            // The translation inverse is -R⁻¹·p and uses the inverted block computed just above,
            // so these three lines must stay after the nine above.
            temp.px = -this.px * temp.nx - this.py * temp.ox - this.pz * temp.ax;
            temp.py = -this.px * temp.ny - this.py * temp.oy - this.pz * temp.ay;
            temp.pz = -this.px * temp.nz - this.py * temp.oz - this.pz * temp.az;
            this = temp;
        }

        /// <summary>
        /// Gets the determinant.
        /// </summary>
        /// <returns>the determinant for this instance where this is not the identity matrix.</returns>
        private Double GetDeterminant()
        {
            // Triple product a·(n×o), expanded. For the identity the result is 1.
            Double v0 = this.ny * this.oz - this.oy * this.nz;
            Double v1 = this.ay * this.nz - this.ny * this.az;
            Double v2 = this.oy * this.az - this.ay * this.oz;
            return this.ax * v0 + this.ox * v1 + this.nx * v2;
        }

        /// <summary>
        /// Gets the determinant.
        /// </summary>
        /// <returns>the determinant for this instance.</returns>
        private Double GetDeterminantFull()
        {
            // Full 4x4 Laplace expansion, built from 2x2 minors of the z and w rows.
            Double v1 = this.nz * this.ow - this.oz * this.nw;
            Double v2 = this.nz * this.aw - this.az * this.nw;
            Double v3 = this.nz * this.pw - this.pz * this.nw;
            Double v4 = this.oz * this.aw - this.az * this.ow;
            Double v5 = this.oz * this.pw - this.pz * this.ow;
            Double v6 = this.az * this.pw - this.pz * this.aw;
            Double v7 = this.oy * v2 - this.ay * v1 - this.ny * v4;
            Double v8 = this.ny * v5 - this.oy * v3 + this.py * v1;
            Double v9 = this.ay * v3 - this.py * v2 - this.ny * v6;
            Double v10 = this.oy * v6 - this.ay * v5 + this.py * v4;
            return this.px * v7 + this.ax * v8 + this.ox * v9 + this.nx * v10;
        }
        #endregion //Methods
    }
}

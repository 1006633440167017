/*
 * Tests the main window through its named controls, and tests calculo directly. xUnit creates a
 * new pruebas_ventana for each test, so each test shows a fresh window and disposes it afterwards.
 * agregarTramo fills one section, PerformClick drives the buttons, and the assertions read back
 * the grid and labels. pruebas_calculo builds its sections array with the same layout calcular
 * uses, then checks calculo's static result fields.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace tuberias
{
    /// <summary>
    /// The jobs through the main window: 100 m of 102.3 mm pipe, roughness 0.046 mm, at 20 °C.
    /// The expected values come from Darcy-Weisbach with Colebrook solved apart.
    /// </summary>
    public class pruebas_ventana : IDisposable
    {
        private principal ventana = new principal();

        public pruebas_ventana()
        {
            ventana.Show();
        }

        public void Dispose()
        {
            ventana.Dispose();
        }

        private T control<T>(string nombre) where T : Control
        {
            // Find searches nested controls by Name, so only controls given a Name in
            // InitializeComponent can be reached. Indexing [0] throws when nothing matches.
            return (T)ventana.Controls.Find(nombre, true)[0];
        }

        private DataGridView tramos()
        {
            return control<DataGridView>("dgvTramos");
        }

        private void agregarTramo()
        {
            // ToString uses the current culture, so the text parses under numero on any locale.
            control<TextBox>("txtDiametro").Text = 102.3.ToString();
            control<Button>("btnAgregar").PerformClick();
            // Column 1 is length and column 2 is roughness. btnAgregar has already set column 3 to
            // 1.
            tramos()[1,0].Value = 100.0;
            tramos()[2,0].Value = 0.046;
        }

        [Fact]
        public void perdida_de_carga_para_un_gasto()
        {
            agregarTramo();
            control<TextBox>("txtGasto").Text = "10";
            control<Button>("btnPerdida").PerformClick();
            // Column 24 is the last result column, Hr. It is compared to three decimals.
            Assert.Equal(1.4432, (double)tramos()[24,0].Value, 3);
            Assert.Equal("Colebrook", tramos()[23,0].Value);
        }

        [Fact]
        public void gasto_para_una_carga()
        {
            agregarTramo();
            control<TextBox>("txtCarga").Text = "2";
            control<Button>("btnGasto").PerformClick();
            // The label formats Q with three decimals, so a value such as 11.894 shows as
            // "11.894", which contains "11.89".
            Assert.Contains("Gasto: " + 11.89.ToString(), control<Label>("lblResultado").Text);
            // With a single section, the head given as input must come back as that section's
            // loss.
            Assert.Equal(2.0, (double)tramos()[24,0].Value, 3);
        }

        [Fact]
        public void diametro_de_la_tabla_ips()
        {
            TextBox caja = control<TextBox>("txtDiametro");
            using (diametros tabla = new diametros(caja))
            {
                tabla.Show();
                DataGridView rejilla = (DataGridView)tabla.Controls["dataGridView1"];
                // Row 11 is 4 in, column 3 schedule 40.
                rejilla.CurrentCell = rejilla[3,11];
                // OnCellClick is protected, so reflection raises the click that a mouse would,
                // after CurrentCell has been set.
                typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(rejilla, new object[] {new DataGridViewCellEventArgs(3,11)});
            }
            // The dialog is expected to write the chosen diameter into the text box it was given.
            Assert.Equal(102.3.ToString(), caja.Text);
            control<Button>("btnAgregar").PerformClick();
            Assert.Equal(102.3, tramos()[0,0].Value);
        }

        [Theory]
        [InlineData(-1, "10", "")]
        [InlineData(7, "10", "columpio")]
        [InlineData(8, "10", "de pie")]
        [InlineData(7, "20", "")]
        public void aviso_de_velocidad_minima_de_valvulas(int columna, string gasto, string aviso)
        {
            agregarTramo();
            // Column -1 sets no fitting. Columns 7 and 8 are the swing check valve and the foot
            // valve in columnas. The case with 20 l/s and column 7 expects no warning, so the
            // warning depends on the flow.
            if (columna >= 0) tramos()[columna,0].Value = 1.0;
            control<TextBox>("txtGasto").Text = gasto;
            control<Button>("btnPerdida").PerformClick();
            string texto = control<Label>("lblAviso").Text;
            // An empty expected text requires no warning at all; calcular clears lblAviso before
            // each run.
            if (aviso == "") Assert.Equal("", texto);
            else Assert.Contains(aviso, texto);
        }

        [Fact]
        public void datos_que_no_permiten_calcular()
        {
            // No section has been added, so calcular returns before computing and lblResultado
            // stays empty.
            control<TextBox>("txtGasto").Text = "10";
            control<Button>("btnPerdida").PerformClick();
            Assert.Equal("Agregue al menos un tramo.", control<Label>("lblAviso").Text);
            Assert.Equal("", control<Label>("lblResultado").Text);
            agregarTramo();
            // A flow that is not a number stops at numero, whose message names the field.
            control<TextBox>("txtGasto").Text = "diez";
            control<Button>("btnPerdida").PerformClick();
            Assert.Contains("gasto", control<Label>("lblAviso").Text);
            Assert.Equal("", control<Label>("lblResultado").Text);
        }
    }

    /// <summary>
    /// Rules of calculo for one or two sections; the expected values were worked out apart.
    /// </summary>
    public class pruebas_calculo
    {
        /// <summary>
        /// Mirrors calcular's layout. Row 0 gets 20 °C in column 1 and the flow in column 3, and
        /// each row of filas is copied from column 4 onward. The head slot stays 0 because every
        /// test here passes tipo false.
        /// </summary>
        private static double[,] tramos(double gasto, params double[][] filas)
        {
            double[,] t = new double[filas.Length,24];
            t[0,1] = 20;
            t[0,3] = gasto;
            for (int r = 0; r < filas.Length; r++)
                for (int c = 0; c < filas[r].Length; c++) t[r,c + 4] = filas[r][c];
            return t;
        }

        [Theory]
        [InlineData(0.1, 0.0, "Poiseulle", 0.051739)]
        [InlineData(5.0, 0.0, "Blasius", 0.020038)]
        [InlineData(20.0, 0.0, "K\u00A0rm\u00A0m-Prandtl primera ecuación", 0.015007)]
        [InlineData(20.0, 0.046, "Colebrook", 0.018201)]
        [InlineData(200.0, 0.5, "K\u00A0rm\u00A0n-Prandtl segunda ecuaci¢n", 0.030143)]
        public void formula_de_friccion(double gasto, double rugosidad, string formula, double f)
        {
            // One section: 102.3 mm bore, 100 m long, the given roughness, flow fraction 1. Only
            // the flow and roughness vary between cases.
            calculo.calcular(false, tramos(gasto, new double[] {102.3, 100, rugosidad, 1}), 1);
            Assert.Equal(formula, calculo.formt[0]);
            Assert.Equal(f, calculo.ft[0], 4);
        }

        [Theory]
        [InlineData(10.0, 45 * 0.027)]
        [InlineData(202.7, 45 * 0.014)]
        [InlineData(254.5, 35 * 0.014)]
        [InlineData(381.0, 25 * 0.013)]
        public void valvula_de_mariposa_por_diametro(double diametro, double k40)
        {
            // The row is diameter, length 1, roughness 0, fraction 1, two empty valve columns,
            // then one butterfly valve. For example, 202.7 mm expects K40 = 45 × 0.014 = 0.63.
            calculo.calcular(false, tramos(1, new double[] {diametro, 1, 0, 1, 0, 0, 1}), 1);
            Assert.Equal(k40, calculo.K40[0], 6);
        }

        [Theory]
        [InlineData(52.5, 102.3, 13, 7.822821)]
        [InlineData(102.3, 52.5, 13, 0.3683147)]
        [InlineData(102.3, 52.5, 12, 0.2604353)]
        public void cambio_de_diametro(double anterior, double diametro, int columna, double k)
        {
            // Fourteen entries reach index 13, so columna can set either the gradual (12) or the
            // abrupt (13) diameter change.
            double[] fila = new double[14];
            fila[0] = diametro;
            fila[3] = 1;
            fila[columna] = 1;
            // The first row supplies the preceding diameter. For example, going from 52.5 to 102.3
            // with column 13 expects K ≈ 7.8228 for the second section, while the reverse
            // direction expects ≈ 0.3683.
            calculo.calcular(false, tramos(1, new double[] {anterior, 1, 0, 1}, fila), 2);
            Assert.Equal(k, calculo.K[1], 5);
        }
    }
}

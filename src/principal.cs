/*
 * A window for entering pipe sections as grid rows, one row per section, and computing the flow
 * for a given head or the head loss for a given flow. Each row has 20 editable double columns
 * followed by 5 read-only result columns. Both calculation buttons call calcular. It packs the
 * text boxes and grid into a 24-column array, passes it to calculo, and copies calculo's static
 * result fields back into the label and grid. The numero helper parses text boxes; when parsing
 * fails it shows a message in lblAviso and the action stops.
 */
using System;
using System.Windows.Forms;

namespace tuberias
{
    public class principal : Form
    {
        private Label lblTemperatura, lblCarga, lblGasto, lblDiametro, lblResultado, lblAviso;
        private TextBox txtTemperatura, txtCarga, txtGasto, txtDiametro;
        private Button btnDiametros, btnAgregar, btnQuitar, btnLimpiar, btnPerdida, btnGasto;
        private DataGridView dgvTramos;

        // Columns 4 to 23 of tramos, in the order that calculo reads them.
        private static string[] columnas = {"Diámetro interior (mm)","Longitud (m)","Rugosidad (mm)","Fracción del gasto",
            "Válv. de compuerta","Válv. de bola","Válv. de mariposa","Válv. de retención de columpio","Válv. de pie",
            "Válv. de macho","Codo 90°","Codo 45°","Cambio de diámetro gradual","Cambio de diámetro brusco",
            "Te, paso directo","Te, derivación","Entradas","K","K/10","c"};
        /// <summary>
        /// resultados and formatos are paired by index. The empty format belongs to the text column
        /// Fórmula.
        /// </summary>
        private static string[] resultados = {"V (m/s)","Re","f","Fórmula","Hr (m)"};
        private static string[] formatos = {"0.000","0","0.00000","","0.000"};

        #region InitializeComponent
        /// <summary>
        /// The grid columns are built in the order of columnas (named c0 to c19), then resultados
        /// (r0 to r4). calcular and the tests address cells by these positions.
        /// </summary>
        private void InitializeComponent()
        {
            lblTemperatura = new Label();
            lblCarga = new Label();
            lblGasto = new Label();
            lblDiametro = new Label();
            lblResultado = new Label();
            lblAviso = new Label();
            txtTemperatura = new TextBox();
            txtCarga = new TextBox();
            txtGasto = new TextBox();
            txtDiametro = new TextBox();
            btnDiametros = new Button();
            btnAgregar = new Button();
            btnQuitar = new Button();
            btnLimpiar = new Button();
            btnPerdida = new Button();
            btnGasto = new Button();
            dgvTramos = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)(dgvTramos)).BeginInit();
            this.SuspendLayout();
            lblTemperatura.Location = new System.Drawing.Point(12,15);
            lblTemperatura.AutoSize = true;
            lblTemperatura.Text = "Temperatura (°C)";
            txtTemperatura.Location = new System.Drawing.Point(115,12);
            txtTemperatura.Name = "txtTemperatura";
            txtTemperatura.Text = "20";
            lblCarga.Location = new System.Drawing.Point(230,15);
            lblCarga.AutoSize = true;
            lblCarga.Text = "Carga disponible (m)";
            txtCarga.Location = new System.Drawing.Point(350,12);
            txtCarga.Name = "txtCarga";
            lblGasto.Location = new System.Drawing.Point(465,15);
            lblGasto.AutoSize = true;
            lblGasto.Text = "Gasto (l/s)";
            txtGasto.Location = new System.Drawing.Point(535,12);
            txtGasto.Name = "txtGasto";
            lblDiametro.Location = new System.Drawing.Point(650,15);
            lblDiametro.AutoSize = true;
            lblDiametro.Text = "Diámetro (mm)";
            txtDiametro.Location = new System.Drawing.Point(740,12);
            txtDiametro.Name = "txtDiametro";
            btnDiametros.Location = new System.Drawing.Point(850,8);
            btnDiametros.Size = new System.Drawing.Size(138,28);
            btnDiametros.Text = "Tabla de diámetros";
            btnDiametros.Image = Properties.Resources.table;
            btnDiametros.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnDiametros.Click += new EventHandler(btnDiametros_Click);
            btnAgregar.Location = new System.Drawing.Point(12,45);
            btnAgregar.Size = new System.Drawing.Size(138,28);
            btnAgregar.Name = "btnAgregar";
            btnAgregar.Text = "Agregar tramo";
            btnAgregar.Image = Properties.Resources._1316103757_plus_button;
            btnAgregar.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnAgregar.Click += new EventHandler(btnAgregar_Click);
            btnQuitar.Location = new System.Drawing.Point(156,45);
            btnQuitar.Size = new System.Drawing.Size(138,28);
            btnQuitar.Text = "Quitar tramo";
            btnQuitar.Image = Properties.Resources._1316103628_minus_button;
            btnQuitar.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnQuitar.Click += new EventHandler(btnQuitar_Click);
            btnLimpiar.Location = new System.Drawing.Point(300,45);
            btnLimpiar.Size = new System.Drawing.Size(138,28);
            btnLimpiar.Text = "Limpiar";
            btnLimpiar.Image = Properties.Resources._1311438527_eraser;
            btnLimpiar.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnLimpiar.Click += new EventHandler(btnLimpiar_Click);
            btnPerdida.Location = new System.Drawing.Point(444,45);
            btnPerdida.Size = new System.Drawing.Size(168,28);
            btnPerdida.Name = "btnPerdida";
            btnPerdida.Text = "Pérdida de carga";
            btnPerdida.Image = Properties.Resources._1311438471_calculator;
            btnPerdida.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnPerdida.Click += new EventHandler(btnPerdida_Click);
            btnGasto.Location = new System.Drawing.Point(618,45);
            btnGasto.Size = new System.Drawing.Size(168,28);
            btnGasto.Name = "btnGasto";
            btnGasto.Text = "Gasto para la carga";
            btnGasto.Image = Properties.Resources._1316103806_calculator_scientific;
            btnGasto.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnGasto.Click += new EventHandler(btnGasto_Click);
            dgvTramos.AllowUserToAddRows = false;
            dgvTramos.BackgroundColor = System.Drawing.Color.White;
            dgvTramos.Location = new System.Drawing.Point(12,85);
            dgvTramos.Name = "dgvTramos";
            dgvTramos.Size = new System.Drawing.Size(976,400);
            foreach (string titulo in columnas)
                dgvTramos.Columns[dgvTramos.Columns.Add("c" + dgvTramos.Columns.Count, titulo)].ValueType = typeof(double);
            for (int r = 0; r < resultados.Length; r++)
            {
                DataGridViewColumn columna = dgvTramos.Columns[dgvTramos.Columns.Add("r" + r, resultados[r])];
                columna.ReadOnly = true;
                columna.DefaultCellStyle.Format = formatos[r];
                columna.DefaultCellStyle.BackColor = System.Drawing.Color.Gainsboro;
            }
            lblResultado.Location = new System.Drawing.Point(12,495);
            lblResultado.Size = new System.Drawing.Size(976,20);
            lblResultado.Name = "lblResultado";
            lblAviso.Location = new System.Drawing.Point(12,520);
            lblAviso.Size = new System.Drawing.Size(976,40);
            lblAviso.Name = "lblAviso";
            lblAviso.ForeColor = System.Drawing.Color.Red;
            // 
            // principal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F,13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1000,570);
            this.Controls.AddRange(new Control[] {lblTemperatura, txtTemperatura, lblCarga, txtCarga, lblGasto, txtGasto,
                lblDiametro, txtDiametro, btnDiametros, btnAgregar, btnQuitar, btnLimpiar, btnPerdida, btnGasto,
                dgvTramos, lblResultado, lblAviso});
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            this.Name = "principal";
            this.Text = "Tuberías - Flujo de agua en tramos en serie";
            ((System.ComponentModel.ISupportInitialize)(dgvTramos)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public principal()
        {
            InitializeComponent();
        }

        private void btnDiametros_Click(object sender, EventArgs e)
        {
            new diametros(txtDiametro).ShowDialog(this);
        }

        private void btnAgregar_Click(object sender, EventArgs e)
        {
            double diametro;
            // An unparsable diameter adds no row. numero has already set the message.
            if (!numero(txtDiametro, "diámetro", out diametro)) return;
            object[] fila = new object[columnas.Length];
            // Every cell starts as a double, because calcular copies only cells whose value is a
            // double.
            for (int c = 0; c < fila.Length; c++) fila[c] = 0.0;
            fila[0] = diametro;
            // Column 3, the flow fraction, starts at 1 instead of 0.
            fila[3] = 1.0;
            dgvTramos.Rows.Add(fila);
        }

        private void btnQuitar_Click(object sender, EventArgs e)
        {
            // CurrentRow is null on an empty grid, so the click then does nothing.
            if (dgvTramos.CurrentRow != null) dgvTramos.Rows.Remove(dgvTramos.CurrentRow);
        }

        private void btnLimpiar_Click(object sender, EventArgs e)
        {
            dgvTramos.Rows.Clear();
            lblResultado.Text = "";
            lblAviso.Text = "";
        }

        private void btnPerdida_Click(object sender, EventArgs e)
        {
            calcular(false);
        }

        private void btnGasto_Click(object sender, EventArgs e)
        {
            calcular(true);
        }

        /// <summary>
        /// Row 0 of tramos takes the temperature, the head and the flow in l/s; every row takes
        /// its section's grid columns as columns 4 to 23, an empty cell as 0.
        /// </summary>
        private void calcular(bool tipo)
        {
            lblAviso.Text = "";
            int n = dgvTramos.Rows.Count;
            if (n == 0)
            {
                lblAviso.Text = "Agregue al menos un tramo.";
                return;
            }
            // Only row 0 carries the global inputs in columns 1 to 3. For example, n = 2 gives a
            // 2×24 array whose rows both take grid columns 0–19 at positions 4–23.
            double[,] tramos = new double[n,24];
            if (!numero(txtTemperatura, "temperatura", out tramos[0,1])) return;
            // Only the input that tipo needs is parsed: head when true, flow when false. Text in
            // the unused box is ignored, and its array slot stays 0.
            if (tipo && !numero(txtCarga, "carga disponible", out tramos[0,2])) return;
            if (!tipo && !numero(txtGasto, "gasto", out tramos[0,3])) return;
            for (int t = 0; t < n; t++)
                for (int c = 0; c < columnas.Length; c++)
                    if (dgvTramos[c,t].Value is double) tramos[t,c + 4] = (double)dgvTramos[c,t].Value;
            calculo.calcular(tipo, tramos, n);
            // Q is multiplied by 1000 to show litres per second.
            lblResultado.Text = String.Format("Gasto: {0:0.000} l/s    Pérdida de carga total: {1:0.000} m", calculo.Q * 1000.0, calculo.Hr);
            for (int t = 0; t < n; t++)
            {
                object[] valores = {calculo.V[t], calculo.Ret[t], calculo.ft[t], calculo.formt[t], calculo.Hrt[t]};
                // Results fill grid columns 20 to 24, just after the inputs, in the order of
                // resultados.
                for (int r = 0; r < valores.Length; r++) dgvTramos[columnas.Length + r,t].Value = valores[r];
            }
            // The first warning replaces the text and the second appends to it, so both can
            // appear.
            if (calculo.av1 == 1) lblAviso.Text = "La velocidad es menor que la mínima que mantiene totalmente abierta la válvula de retención de columpio. ";
            if (calculo.av2 == 1) lblAviso.Text += "La velocidad es menor que la mínima que mantiene totalmente abierta la válvula de pie.";
        }

        private bool numero(TextBox caja, string nombre, out double valor)
        {
            // TryParse uses the current culture's decimal separator and leaves valor 0 on failure.
            if (Double.TryParse(caja.Text, out valor)) return true;
            lblAviso.Text = "El valor de " + nombre + " no es un número.";
            return false;
        }
    }
}

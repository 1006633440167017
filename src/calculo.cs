/*
 * Computes head loss along a chain of pipe segments given as rows of tramos, either for a fixed
 * flow or by searching for the flow whose total loss matches a target head. calcular takes fluid
 * properties from row 0, builds each segment's fitting coefficients, then runs the loss loop, with
 * Moody choosing the friction formula. All data passes through shared static fields, so Re, ep, k
 * and Di must be set before each Moody call.
 */
using System;

namespace tuberias
{
	internal class calculo
	{
		const double pi=3.141592654;
		const int prs=40;
		/// <summary>
		/// Lookup compares a segment diameter with D40 and reads Di40 and fT at the same index;
		/// ND40 is 32.
		/// </summary>
		private static double[] D40={13,18.3,23.7,29.4,37.2,48.5,57.8,72.4,97.2,122.3,146.4,193.7,242.8,289.0,317.5,363.5,409.6,455.6,547.7,607.6,654.3,701.0,747.8,794.5,841.2,888.0,934.7,981.5,1028.2,1074.9,1121.7,1261.9};
		private static double[] Di40={15.8,21.0,26.6,35.1,40.9,52.5,62.7,77.9,102.3,128.2,154.1,202.7,254.5,303.3,333.3,381.0,428.7,477.8,574.6,625.4,676.2,727.0,777.8,828.6,876.3,927.1,977.9,1028.7,1079.5,1130.3,1181.1,1333.5};
		private static double[] fT={0.027,0.025,0.023,0.022,0.021,0.019,0.018,0.018,0.017,0.016,0.015,0.014,0.014,0.013,0.013,0.013,0.012,0.012,0.012,0.011,0.011,0.011,0.011,0.011,0.011,0.011,0.011,0.011,0.011,0.011,0.011,0.011};
		public static double[] DI40=new double[prs];
		public static double FT,am,Hu,Temp,Di,Vi,Va,De,Q,V40,Re,k,k1,ep,f,W,Rec,Hv,Hv40,H,Hr;
		public static double[] K40=new double[prs];
		public static double[] K=new double[prs];
		public static double[] ft=new double[prs];
		public static double[] ept=new double[prs];
		public static double[] Ret=new double[prs];
		public static double[] Hrt=new double[prs];
		public static double[] Hr1=new double[prs];
		public static double[] Hr2=new double[prs];
		public static double[] Hr3=new double[prs];
		public static double[] V=new double[prs];
		public static int tmo,i,ii,i1,ND40=32,el1,av1,av2;
		public static string formula;
		public static string[] formt=new string[prs];

		public static void calcular(bool tipo,double[,] tramos,int ntmo)
		{
            H = tramos[0, 2];
			Temp=tramos[0,1];
			Va=(0.001787-0.00005857*Temp+0.0000011950*Math.Pow(Temp,2.0)-0.0000000111500*Math.Pow(Temp,3))*1000.0;
			De=(999.8+16.95*Temp-0.007987*Math.Pow(Temp,2.0)-0.00004617*Math.Pow(Temp,3.0))/(1.0+0.01688*Temp);
			// suma reads the shared index tmo, so its previous value is saved here and restored at
			// the end.
			int t=tmo;
			// Va is scaled by 1000 above and back down here; Vi is divided into V*Di to form Re,
			// so it acts as the kinematic viscosity.
			Vi=Va/1000.0/De;
			for (tmo=0;tmo<ntmo;tmo++)
			{
				i=0;
				while (i<ND40 && tramos[tmo,4]+0.01>=D40[i]) i=i+1;
				if (i>0) i=i-1;
				FT=fT[i];
				DI40[tmo]=Di40[i];
				K40[tmo]=0;
				K[tmo]=0;
				// suma adds FS*FT times the count in column x+8 to K40, so FT must be set first;
				// columns 16 and 17 are handled below instead.
				suma(0,8,tramos);
				suma(1,3,tramos);
				if (tramos[tmo,4]<219.1) suma(2,45,tramos);
				else if (tramos[tmo,4]<355.6) suma(2,35,tramos);
				else suma(2,25,tramos);
				suma(3,100,tramos);
				suma(4,75,tramos);
				suma(5,18,tramos);
				suma(6,30,tramos);
				suma(7,16,tramos);
				// Diameter changes against the previous segment add to K, so they use this
				// segment's velocity head, and the first segment has none. Going from 50 to 100
				// gives x=0.5 and (1-0.25)²/0.5⁴=9 per unit in column 16.
				if (tramos[tmo,16]!=0 && tmo>0)
				{
					if (tramos[tmo-1,4]<tramos[tmo,4])
					{double x=tramos[tmo-1,4]/tramos[tmo,4];K[tmo]=K[tmo]+Math.Pow(1-x*x,2.0)/Math.Pow(x,4.0)*tramos[tmo,16];}
					else
					{double x=tramos[tmo,4]/tramos[tmo-1,4];K[tmo]=K[tmo]+0.5*(1-x*x)*0.7071*tramos[tmo,16];}
				}
				if (tramos[tmo,17]!=0 && tmo>0)
				{
					if (tramos[tmo-1,4]<tramos[tmo,4])
					{double x=tramos[tmo-1,4]/tramos[tmo,4];K[tmo]=K[tmo]+Math.Pow(1-x*x,2.0)/Math.Pow(x,4.0)*tramos[tmo,17];}
					else
					{double x=tramos[tmo,4]/tramos[tmo-1,4];K[tmo]=K[tmo]+0.5*(1-x*x)*tramos[tmo,17];}
				}
				suma(10,20,tramos);
				suma(11,60,tramos);
				K[tmo]=K[tmo]+0.5*tramos[tmo,20];
				K[tmo]=K[tmo]+tramos[tmo,21];
				K[tmo]=K[tmo]+tramos[tmo,22]/10.0;
				ept[tmo]=tramos[tmo,6]/tramos[tmo,4];
			}
		if (tipo)
			{
				// Q starts at 0.01 with step am. ii records whether the last move was down (1) or
				// up (0), and am halves on each reversal.
				Q=0.01;
				ii=0;
				am=0.002;
				do
				{
					Hr=0;
					av1=0;
					av2=0;
					for (tmo=0;tmo<ntmo;tmo++)
					{
						Di=tramos[tmo,4]/1000.0;
						// V40 uses the table bore DI40, so the K40 losses follow the table size
						// rather than the real bore.
						V[tmo]=Q*tramos[tmo,7]/(pi*Math.Pow(Di,2.0)/4.0);
						V40=Q*tramos[tmo,7]/(pi*Math.Pow(DI40[tmo]/1000.0,2.0)/4.0);
						ep=ept[tmo];
						k=tramos[tmo,6]/1000.0;
						Re=V[tmo]*Di/Vi;
                        Moody();
						Hv=V[tmo]*V[tmo]/2.0/9.81;
						Hv40=V40*V40/2.0/9.81;
						// Hr1 scales friction to a length of 100 and is not part of Hrt, which
						// uses the real length in column 5.
						Hr1[tmo]=Hv*100.0/Di*f;
						Hr2[tmo]=Hv40*K40[tmo]+Hv*K[tmo];
						Hr3[tmo]=V[tmo]*tramos[tmo,23]/10.0;
						Hrt[tmo]=Hv*tramos[tmo,5]/Di*f+Hr2[tmo]+Hr3[tmo];
						Hr=Hr+Hrt[tmo];
						ft[tmo]=f;

                        formt[tmo] = formula;
						Ret[tmo]=Re;
						if (tramos[tmo,11]!=0)
							if (V40<45*Math.Pow(1/De,0.5)) av1=1;
						if (tramos[tmo,12]!=0)
							if (V40<45*Math.Pow(1/De,0.5)) av2=1;
					}
					i=0;
					// The search stops once total loss is within 0.0001 of H; otherwise i=1
					// repeats it.
					if (Math.Abs(Hr-H)>0.0001)
					{
						i=1;
						if (Hr>H)
						{
							if (ii==0) am=am/2.0;
							Q=Q-am;
							ii=1;
							// A step below zero is undone, halved and retried until Q stays
							// non-negative.
							while (Q<0)
							{
								Q=Q+am;
								am=am/2.0;
								Q=Q-am;
							}
						}
						else
						{
							if (ii==1) am=am/2.0;
							Q=Q+am;
							ii=0;
							// The step doubles while the remaining gap exceeds ten times the gain
							// since the last upward step, with Hu holding that earlier Hr.
							if (H-Hr>10*(Hr-Hu)) am=am*2.0;
							Hu=Hr;
						}
					}
				} while (i!=0);
			}
		else
			{
				Q=tramos[0,3]/1000.0;
				Hr=0;
				av1=0;
				av2=0;
				for (tmo=0;tmo<ntmo;tmo++)
				{
					Di=tramos[tmo,4]/1000.0;
					V[tmo]=Q*tramos[tmo,7]/(pi*Math.Pow(Di,2.0)/4.0);
					V40=Q*tramos[tmo,7]/(pi*Math.Pow(DI40[tmo]/1000.0,2.0)/4.0);
					ep=ept[tmo];
					k=tramos[tmo,6]/1000.0;
					Re=V[tmo]*Di/Vi;
                    Moody();
					Hv=V[tmo]*V[tmo]/2.0/9.81;
					Hv40=V40*V40/2.0/9.81;
					Hr1[tmo]=Hv*100.0/Di*f;
					Hr2[tmo]=Hv40*K40[tmo]+Hv*K[tmo];
					Hr3[tmo]=V[tmo]*tramos[tmo,23]/10.0;
					Hrt[tmo]=Hv*tramos[tmo,5]/Di*f+Hr2[tmo]+Hr3[tmo];
					Hr=Hr+Hrt[tmo];
					ft[tmo]=f;

                    formt[tmo] = formula;
					Ret[tmo]=Re;
					if (tramos[tmo,11]!=0)
						if (V40<45*Math.Pow(1/De,0.5)) av1=1;
					if (tramos[tmo,12]!=0)
						if (V40<45*Math.Pow(1/De,0.5)) av2=1;
				}
			}
			tmo=t;
		}

		private static void suma(int x,float FS,double[,] tramos)
		{K40[tmo]=K40[tmo]+FS*FT*tramos[tmo,x+8];}

		/// <summary>
		/// For smooth pipe, this uses 64/Re below 2000, Blasius below 100000 and the iterated
		/// smooth-pipe equation above that. For rough pipe, f comes first from Di/(2k), and
		/// Colebrook refines it when Re is below Rec.
		/// </summary>
		private static void Moody()
		{
			if (ep<0.000001)
			{
				if (Re<2000) {f=64.0/Re;formula="Poiseulle";}
				else if (Re<100000) Blasius();
				else KaPra();
			}
			else
			{
				KaPra2();
				CRec();
				if (Re<Rec) Coleb();
			}
		}

		private static void Blasius()
		{
			f=0.316/Math.Pow(Re,0.25);
			formula="Blasius";
		}

		private static void KaPra()
		{
			Blasius();
			formula="K\u00A0rm\u00A0m-Prandtl primera ecuación";
			// Step search on f: it keeps stepping while the residual falls and reverses with half
			// the step when the residual rises. It stops at a residual of 0.001 or less, and the
			// first step of 0.01 is always taken.
			double anterior=1e100,dif=1e10,paso=0.01;
			do
			{
				if (dif<anterior) f=f+paso;
				else {paso=-paso/2.0;f=f+paso;}
				anterior=dif;
				dif=Ddif();
			} while (dif>0.001);
		}

		private static double Ddif()
		{
			W=1.0/Math.Sqrt(f)-2.0*Math.Log10(Re*Math.Sqrt(f))+0.8;
			return Math.Abs(W);
		}

		private static void CRec()
		{
			// Equals 10^1.3468*(0.316/(f-0.00214))^4, using the f just set by KaPra2.
			double exponente=Math.Log10(Math.Pow(0.316/(f-0.00214),4.0))+1.3468;
			Rec=Math.Pow(10.0,exponente);
		}

		private static void KaPra2()
		{
			formula="K\u00A0rm\u00A0n-Prandtl segunda ecuaci¢n";
			double raiz=1.0/(2.0*Math.Log10(Di/(2.0*k))+1.74);
			f=Math.Pow(raiz,2.0);
		}

		private static void Coleb()
		{
			formula="Colebrook";
			// Starts from KaPra2's f and searches as KaPra does, using the Colebrook residual.
			double anterior=1e100,dif=1e10,paso=0.01;
			do
			{
				if (dif<anterior) f=f+paso;
				else {paso=-paso/2.0;f=f+paso;}
				anterior=dif;
				dif=Cdif();
			} while (dif>0.001);
		}

		private static double Cdif()
		{
			W=1.0/Math.Sqrt(f)+2.0*Math.Log10(k/Di/3.7+2.51/(Re*Math.Sqrt(f)));
			return Math.Abs(W);
		}

    }
}

/*
 * grprUtil stand-in: NOT the CMS DRG grouper.
 *
 * The program's CMSGrouper/TR_CMS_Grouper.cs calls the native grouping library grprUtil.dll
 * through P/Invoke to give each discharge a DRG and an MDC when the input file has none. That
 * library can't be had here, so this plain stand-in exports the same entry point with the same
 * signature and groups nothing: every record comes back as ungroupable (DRG 999, MDC 0) with
 * grouper version 0, so the data load runs through the grouper's own managed code and no loaded
 * DRG looks like a real grouping. Built by qualanix.csproj into the output folder as
 * libgrprUtil.so, the name Mono probes for "grprUtil.dll".
 */

#define UNGROUPABLE_DRG 999
#define NO_MDC 0
#define NO_GROUPER_VERSION 0

/*
 * [DllImport("grprUtil.dll", CharSet = Ansi, CallingConvention = Cdecl)]
 * int doGrouperByQuarter(char sex, int age, int dschqtr, int dschyr, int disstat, string dxcode,
 *                        int dxnum, string pxcode, int pxnum, ref int drg, ref int mdc,
 *                        ref int grprVersion);
 * Returns 0 (no error) and fills the three out values.
 */
int doGrouperByQuarter(char sex, int age, int dschqtr, int dschyr, int disstat,
                       const char *dxcode, int dxnum, const char *pxcode, int pxnum,
                       int *drg, int *mdc, int *grprVersion)
{
    (void)sex; (void)age; (void)dschqtr; (void)dschyr; (void)disstat;
    (void)dxcode; (void)dxnum; (void)pxcode; (void)pxnum;
    *drg = UNGROUPABLE_DRG;
    *mdc = NO_MDC;
    *grprVersion = NO_GROUPER_VERSION;
    return 0;
}
